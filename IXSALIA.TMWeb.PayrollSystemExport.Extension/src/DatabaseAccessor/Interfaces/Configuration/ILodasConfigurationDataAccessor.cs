using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Configuration
{
    /// <summary>
    ///     The database accessor interface for the Lodas configuration.
    /// </summary>
    public interface ILodasConfigurationDataAccessor
    {
        /// <summary>
        ///     Gets the configuration.
        /// </summary>
        /// <returns>The Lodas configuration.</returns>
        GetLodasConfigurationDto GetConfiguration();

        /// <summary>
        ///     Sets the configuration.
        /// </summary>
        /// <param name="configurationToSet">The Lodas configuration to set.</param>
        /// <returns>The Lodas configuration</returns>
        GetLodasConfigurationDto SetConfiguration(SetLodasConfigurationDto configurationToSet);
    }
}
