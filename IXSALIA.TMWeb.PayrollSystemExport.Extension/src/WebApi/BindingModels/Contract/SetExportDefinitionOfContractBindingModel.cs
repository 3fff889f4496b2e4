/*
 * Receives whether a contract is exported and the id of the export definition to assign, and
 * copies both into a SetExportDefinitionOfContractDto.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Contract;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Contract
{
    [DataContract]
    public class SetExportDefinitionOfContractBindingModel
    {
        [DataMember(Name = nameof(IsRelevantForExport))]
        public bool IsRelevantForExport { get; set; }

        /// <summary>
        /// Nullable so that a request can assign no definition to the contract.
        /// </summary>
        [DataMember(Name = nameof(ExportDefinitionId))]
        public long? ExportDefinitionId { get; set; }

        public SetExportDefinitionOfContractDto ToSetExportDefinitionOfContractDto()
        {
            return new SetExportDefinitionOfContractDto
            {
                IsRelevantForExport = IsRelevantForExport,
                ExportDefintionId = ExportDefinitionId
            };
        }
    }
}
