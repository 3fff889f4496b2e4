/*
 * Builds the message clients get about an export run from an ExportExecutionStateChangedEvent. The
 * payroll system is mapped to its web enum and the running flag is copied. Any result is converted
 * through ExportResultBindingModel.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    /// <summary>
    /// Sent to the clients when an export run starts or ends.
    /// </summary>
    [DataContract]
    public class ExportStateChangedBindingModel
    {
        public ExportStateChangedBindingModel()
        {
        }

        public ExportStateChangedBindingModel(ExportExecutionStateChangedEvent stateChangedEvent)
        {
            PayrollSystemType = PayrollSystemExportDistributionModuleEnumMapping.ConvertPayrollSystemType(stateChangedEvent.PayrollSystemType);
            IsRunning = stateChangedEvent.IsRunning;
            // Result stays null when the event carries none, because ExportResultBindingModel
            // reads the result's members directly.
            Result = stateChangedEvent.Result != null ? new ExportResultBindingModel(stateChangedEvent.Result) : null;
        }

        [DataMember(Name = nameof(PayrollSystemType))]
        public PayrollSystemTypeWebApi PayrollSystemType { get; set; }

        [DataMember(Name = nameof(IsRunning))]
        public bool IsRunning { get; set; }

        [DataMember(Name = nameof(Result))]
        public ExportResultBindingModel Result { get; set; }
    }
}
