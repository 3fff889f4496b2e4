using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Visibility is stored per user. One object can be hidden for one analysis type and error type
    /// while it stays visible in others, because the key combines all five identifying arguments.
    /// </summary>
    public interface IConfigurationAnalysisDataAccessor
    {
        /// <summary>
        /// Sorgt dafür, dass eine Objekt in den Konfigurationsanalysen eines Benutzers sichtbar/unsichtbar wird.
        /// </summary>
        /// <param name="userId">Die Id des Benutzers.</param>
        /// <param name="configurationAnalysisType">Die Konfigurationsanalyse, bei der das Objekt nun sichtbar/unsichtbar werden darf.</param>
        /// <param name="errorType">Der Fehlertyp der Objekte.</param>
        /// <param name="objectToHideForConfigurationAnalysisType">Die Art des Objektes.</param>
        /// <param name="idOfObject">Die Id des Objektes.</param>
        /// <param name="isVisible">Gibt an, ob das Objekt nun sichtbar (<c>true</c>) oder unsichtbar (<c>false</c>) werden soll.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task SetVisibilityOfSpecificObjectInConfigurationAnalysisOfUserAsync(long userId,
            ConfigurationAnalysisType configurationAnalysisType,
            ConfigurationErrorType errorType,
            ObjectToHideForConfigurationAnalysisType objectToHideForConfigurationAnalysisType,
            long idOfObject, 
            bool isVisible,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Liste der in den Konfigurationsanalysen versteckten Objekte eines Benutzers.
        /// </summary>
        /// <param name="userId">Die Id des Benutzers.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Liste aller in den Konfigurationsanalysen versteckten Objekte eines Benutzers.</returns>
        Task<IEnumerable<HiddenObjectInConfigurationAnalysisDto>> GetHiddenObjectsInConfigurationAnalysisOfUserAsync(long userId,
            CancellationToken cancellationToken = default);
    }
}
