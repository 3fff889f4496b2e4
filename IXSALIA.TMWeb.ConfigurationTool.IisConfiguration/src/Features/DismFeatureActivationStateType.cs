/*
 * State codes numbered from 1, so a default value of 0 matches no member.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features
{
    public enum DismFeatureActivationStateType
    {
        AllFeaturesAreEnabled = 1,
        AtLeastOneFeatureIsNotEnabled = 2,
        Failed = 3,
        RestartIsRequired = 4,
        DismCouldNotBeInitialized = 5
    }
}
