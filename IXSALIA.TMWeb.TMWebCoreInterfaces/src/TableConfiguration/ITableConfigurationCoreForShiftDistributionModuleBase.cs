namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the shift distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForShiftDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
