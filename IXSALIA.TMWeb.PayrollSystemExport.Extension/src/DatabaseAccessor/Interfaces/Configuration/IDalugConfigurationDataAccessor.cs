using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Configuration
{
    /// <summary>
    ///     The database accessor interface for the DALUG configuration.
    /// </summary>
    public interface IDalugConfigurationDataAccessor
    {
        /// <summary>
        ///     Sets the configuration.
        /// </summary>
        /// <param name="dalugConfiguration">The DALUG configuration.</param>
        /// <returns>The DALUG configuration.</returns>
        DalugConfigurationDto SetConfiguration(DalugConfigurationDto dalugConfiguration);

        /// <summary>
        ///     Gets the configuration.
        /// </summary>
        /// <returns>The DALUG configuration.</returns>
        DalugConfigurationDto GetConfiguration();
    }
}
