namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the evaluation distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForEvaluationDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
