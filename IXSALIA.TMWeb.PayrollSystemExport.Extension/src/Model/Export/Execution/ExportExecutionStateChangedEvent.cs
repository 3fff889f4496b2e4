using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution
{
    /// <summary>
    /// Published when an export run starts or ends; <see cref="Result"/> is set once it has ended.
    /// </summary>
    public class ExportExecutionStateChangedEvent
    {
        public PayrollSystemType PayrollSystemType { get; set; }
        public bool IsRunning { get; set; }
        public ExportResultDto Result { get; set; }
    }
}
