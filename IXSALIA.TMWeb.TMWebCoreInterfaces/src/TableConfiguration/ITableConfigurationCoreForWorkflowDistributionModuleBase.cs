namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the workflow distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForWorkflowDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
