using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific;
using IXSALIA.TMWeb.TMWebModel.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation
{
    /// <summary>
    /// A staff member with the working days of the exported month.
    /// </summary>
    public class StaffForExportCalculationBaseDto
    {
        public long Id { get; set; }
        public MonthDefinitionDto MonthDefinition { get; set; }
        public IEnumerable<WorkingDayOfStaffForExportCalculationBaseDto> WorkingDays { get; set; }
    }
}
