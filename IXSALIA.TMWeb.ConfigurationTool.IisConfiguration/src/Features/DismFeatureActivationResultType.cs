/*
 * Result of a DISM feature activation; numbering starts at 1, so a default value of 0 matches no
 * member.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features
{
    public enum DismFeatureActivationResultType
    {
        Successful = 1,
        Failed = 2,
        SuccessfulWithRestartRequired = 3,
        DismCouldNotBeInitialized = 4
    }
}
