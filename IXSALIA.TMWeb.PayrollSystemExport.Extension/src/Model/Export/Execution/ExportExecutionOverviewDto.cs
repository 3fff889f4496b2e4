using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution
{
    /// <summary>
    /// Whether an export runs, and for which payroll system.
    /// </summary>
    public class ExportExecutionOverviewDto
    {
        public bool IsRunning { get; set; }
        public PayrollSystemType? PayrollSystemType { get; set; }
    }
}
