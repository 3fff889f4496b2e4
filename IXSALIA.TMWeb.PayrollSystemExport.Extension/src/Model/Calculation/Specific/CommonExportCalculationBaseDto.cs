using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific
{
    /// <summary>
    /// The staff of an export with their working days, common to all payroll systems.
    /// </summary>
    public abstract class CommonExportCalculationBaseDto
    {
        public IEnumerable<StaffForExportCalculationBaseDto> Staff { get; set; }
    }
}
