using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters
{
    /// <summary>
    /// What an export is run for: payroll system, month and staff.
    /// </summary>
    public class ExportStartParametersDto
    {
        public PayrollSystemType PayrollSystemType { get; set; }
        public CalculationMonthDto CalculationMonth { get; set; }
        public ExportStartParametersStaffSelectionDto Staff { get; set; }
    }
}
