using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zum Zugriff auf die Daten um globale Auswertungsparameter zu verwalten anbietet.
    /// </summary>
    public interface IGlobalEvaluationParameterAdministrationDataAccessor
    {
        /// <summary>
        /// Erstellt neue globale Auswertungsparametereinstellungen.
        /// </summary>
        /// <param name="globalEvaluationParametersSettings">Die Globalen Auswertungsparametereinstellungen, die erstellt werden sollen.</param>
        /// <returns>Die erstellten globalen Auswertungsparametereinstellungen.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<GlobalEvaluationParametersSettingsDto> CreateGlobalEvaluationParametersSettingsAsync(GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht die globalen Auswertungsparametereinstellungen zur übergebenen Id.
        /// </summary>
        /// <param name="id">Die Id der globalen Auswertungsparametereinstellungen, die gelöscht werden sollen.</param>
        /// <returns>Die gelöschten globalen Auswertungsparametereinstellungen.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<GlobalEvaluationParametersSettingsDto> DeleteGlobalEvaluationParametersSettingsAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Editiert die globalen Auswertungsparametereinstellungen.
        /// </summary>
        /// <param name="globalEvaluationParametersSettings">Die editierten globalen Auswertungsparametereinstellungen, die angewendet werden sollen.</param>
        /// <returns>Die angewendeten globalen Auswertungsparametereinstellungen.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<GlobalEvaluationParametersSettingsDto> EditGlobalEvaluationParametersSettingsAsync(GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die globalen Auswertungsparametereinstellungen für die angegebene Id.
        /// </summary>
        /// <param name="id">Die Id für die die globalen Auswertungsparametereinstellungen zurückgeliefert werden sollen.</param>
        /// <returns>Die globalen Auswertungsparametereinstellungen zur übergebenen Id.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<GlobalEvaluationParametersSettingsDto> GetGlobalEvaluationParametersSettingsAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert alle globale Auswertungsparametereinstellungen.
        /// </summary>
        /// <returns>Alle globalen Auswertungsparametereinstellungen.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<IEnumerable<GlobalEvaluationParametersSettingsDto>> GetGlobalEvaluationParametersSettingsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Überprüft mit einem Datum, ob eine Einstellung zu den globalen Auswertungsparametereinstellungen an genau diesem Datum gesetzt ist.
        /// </summary>
        /// <param name="dateTime">Gibt an, ob die Einstellung zu den globalen Auswertungsparametereinstellungen gesetzt ist, die ab diesem Datum gelten soll.</param>
        /// <returns>Gibt zurück, ob die Einstellung zu den globalen Auswertungsparametereinstellungen gesetzt ist, die ab diesem Datum gelten soll.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<bool> IsGlobalEvaluationParametersSettingsSetStartingAtDateTimeAsync(DateTime? dateTime, CancellationToken cancellationToken = default);
    }
}
