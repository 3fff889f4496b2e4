namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the boss distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForBossDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
