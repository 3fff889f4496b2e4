using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration
{
    /// <summary>
    /// Core for performing changes regarding the dalug configuration in 'config.ini' file.
    /// </summary>
    public interface IDalugConfigurationCore
    {
        /// <summary>
        /// Performs setting the <paramref name="dalugConfigurationDto"/> in "config.ini" file.
        /// </summary>
        /// <returns>Performed changes.</returns>
        DalugConfigurationDto SetConfiguration(DalugConfigurationDto dalugConfigurationDto);

        /// <summary>
        /// Performs getting the dalug configuration from "config.ini" file.
        /// </summary>
        /// <returns>Configuration performed in "config.ini" file.</returns>
        DalugConfigurationDto GetConfiguration();
    }
}
