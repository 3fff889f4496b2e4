using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration
{
    /// <summary>
    /// Reads and writes the single stored staff info document configuration. Get returns null when
    /// nothing is stored. Passing null to Set deletes the configuration. The count of possible
    /// working day evaluation results depends on the document settings passed in. Only that count
    /// method does not mention skipping permission checks.
    /// </summary>
    public interface IStaffInfoDocumentConfigurationCore
    {
        /// <summary>
        /// Gets the configuration.<br/>
        /// This method may return <see langword="null"/>.<br/>
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <returns>The configuration.</returns>
        ConfigurationForStaffInfoDocumentDto GetConfigurationForStaffInfoDocument();

        /// <summary>
        /// Sets the configuration.<br/>
        /// The configuration to set may be <see langword="null"/> to delete the configuration.<br/>
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <param name="configuration">The configuration to set.</param>
        /// <returns>The configuration.</returns>
        ConfigurationForStaffInfoDocumentDto SetConfigurationForStaffInfoDocument(
            ConfigurationForStaffInfoDocumentDto configuration);

        /// <summary>
        /// Gets the amount of possible <see cref="WorkingDayEvaluationResultColumnDto"/> results.
        /// </summary>
        /// <param name="documentSettings">The document settings is required for getting the amount of possible results.</param>
        /// <returns>The amount of possible <see cref="WorkingDayEvaluationResultColumnDto"/> results.</returns>
        int GetAmountOfPossibleWorkingDayEvaluationResults(
            DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto documentSettings);

        /// <summary>
        /// Gets all available <see cref="WorkingDayEvaluationResultColumnDto"/>s.
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>All available <see cref="WorkingDayEvaluationResultColumnDto"/>s.</returns>
        Task<IEnumerable<WorkingDayEvaluationResultColumnDto>> GetAvailableWorkingDayEvaluationResultColumnsAsync(
            CancellationToken cancellationToken = default);
    }
}
