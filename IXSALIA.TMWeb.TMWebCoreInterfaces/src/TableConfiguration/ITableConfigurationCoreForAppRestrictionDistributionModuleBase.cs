namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the app restriction distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForAppRestrictionDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
