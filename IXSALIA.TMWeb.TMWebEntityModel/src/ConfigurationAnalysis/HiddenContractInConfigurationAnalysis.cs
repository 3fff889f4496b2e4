/*
 * Marks a contract as hidden from one configuration analysis error, tagged with the Contract
 * object type; the id it reports is ContractId, or 0 when no contract id is set.
 */
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

namespace IXSALIA.TMWeb.TMWebEntityModel.ConfigurationAnalysis
{
    public class HiddenContractInConfigurationAnalysis : HiddenObjectInConfigurationAnalysis
    {
        public long? ContractId { get; set; }

        public virtual TMWebEntityModel.Contract.Contract Contract { get; set; }

        public override ObjectToHideForConfigurationAnalysisType GetObjectToHideForConfigurationAnalysisType()
        {
            return ObjectToHideForConfigurationAnalysisType.Contract;
        }

        public override long GetIdOfObject()
        {
            return ContractId ?? 0;
        }
    }
}
