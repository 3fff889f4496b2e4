using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.DatabaseAccessor.Export.StaffData
{
    /// <summary>
    /// Stores the single staff info document configuration. Get returns null when none is stored.
    /// Passing null to Set deletes it.
    /// </summary>
    public interface IStaffInfoDocumentConfigurationDataAccessor
    {
        /// <summary>
        /// Gets the configuration.<br/>
        /// This method may return <see langword="null"/>.
        /// </summary>
        /// <returns>The configuration.</returns>
        ConfigurationForStaffInfoDocumentDto GetConfigurationForStaffInfoDocument();

        /// <summary>
        /// Sets the configuration.<br/>
        /// The configuration to set may be <see langword="null"/> to delete the configuration.
        /// </summary>
        /// <param name="configurationToSet">The configuration to set.</param>
        /// <returns>The set configuration.</returns>
        ConfigurationForStaffInfoDocumentDto SetConfigurationForStaffInfoDocument(
            ConfigurationForStaffInfoDocumentDto configurationToSet);
    }
}
