namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the staff grouping distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForStaffGroupingDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
