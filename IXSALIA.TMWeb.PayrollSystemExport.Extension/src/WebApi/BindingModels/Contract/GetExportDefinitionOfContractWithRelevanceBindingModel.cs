/*
 * Turns a contract's common export settings into the web shape. The ShouldExport flag is sent as
 * IsRelevantForExport, and any assigned definition is wrapped in GetExportDefinitionBindingModel.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Contract
{
    /// <summary>
    /// Whether a contract is exported and its export definition, null when none is assigned.
    /// </summary>
    [DataContract]
    public class GetExportDefinitionOfContractWithRelevanceBindingModel
    {
        public GetExportDefinitionOfContractWithRelevanceBindingModel()
        {
        }

        public GetExportDefinitionOfContractWithRelevanceBindingModel(CommonExportSettingsOfContractDto exportSettings)
        {
            // The flag and the definition are set independently of each other. A contract can be
            // relevant with no definition, or carry a definition while not relevant.
            IsRelevantForExport = exportSettings.ShouldExport;
            ExportDefinition = exportSettings.ExportDefinition != null ? new GetExportDefinitionBindingModel(exportSettings.ExportDefinition) : null;
        }

        [DataMember(Name = nameof(IsRelevantForExport))]
        public bool IsRelevantForExport { get; set; }

        [DataMember(Name = nameof(ExportDefinition))]
        public GetExportDefinitionBindingModel ExportDefinition { get; set; }
    }
}
