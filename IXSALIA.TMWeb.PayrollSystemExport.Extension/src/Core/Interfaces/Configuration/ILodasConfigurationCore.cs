using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration
{
    /// <summary>
    /// Core for performing changes regarding the lodas configuration in 'config.ini' file.
    /// </summary>
    public interface ILodasConfigurationCore
    {
        /// <summary>
        /// Performs getting the lodas configuration from "config.ini" file.
        /// </summary>
        /// <returns>Configuration performed in "config.ini" file.</returns>
        GetLodasConfigurationDto GetConfiguration();

        /// <summary>
        /// Performs setting the <paramref name="configurationToSet"/> in "config.ini" file.
        /// </summary>
        /// <returns>Performed changes.</returns>
        GetLodasConfigurationDto SetConfiguration(SetLodasConfigurationDto configurationToSet);
    }
}
