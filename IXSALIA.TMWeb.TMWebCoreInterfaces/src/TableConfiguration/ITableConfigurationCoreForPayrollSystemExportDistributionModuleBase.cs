namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    /// <summary>
    /// Table configuration contract of the payroll system export distribution module.
    /// </summary>
    public interface ITableConfigurationCoreForPayrollSystemExportDistributionModuleBase : ITableConfigurationCoreForDistributionModuleBase {
    }
}
