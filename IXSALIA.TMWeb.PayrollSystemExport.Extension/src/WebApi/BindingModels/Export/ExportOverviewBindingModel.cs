/*
 * Reports to web clients whether an export is running and for which payroll system. The model's
 * PayrollSystemType is mapped to its web enum.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    [DataContract]
    public class ExportOverviewBindingModel
    {
        public ExportOverviewBindingModel()
        {
        }

        public ExportOverviewBindingModel(ExportExecutionOverviewDto overview)
        {
            IsRunning = overview.IsRunning;
            // The mapping is called only when a type is present. With no type the web value stays
            // null rather than a converted default.
            PayrollSystemType = overview.PayrollSystemType.HasValue
                ? PayrollSystemExportDistributionModuleEnumMapping.ConvertPayrollSystemType(overview.PayrollSystemType.Value)
                : (PayrollSystemTypeWebApi?)null;
        }

        [DataMember(Name = nameof(IsRunning))]
        public bool IsRunning { get; set; }

        [DataMember(Name = nameof(PayrollSystemType))]
        public PayrollSystemTypeWebApi? PayrollSystemType { get; set; }
    }
}
