/*
 * Object kinds that can be hidden from configuration analysis: Staff 1 and Contract 2.
 */
namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    public enum ObjectToHideForConfigurationAnalysisType
    {
        Staff = 1,
        Contract = 2,
    }
}
