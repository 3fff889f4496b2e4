using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zum Zugriff auf die Tagesarbeitszeitvorlagen anbietet.
    /// </summary>
    public interface IDailyWorkScheduleTemplateDataAccessor
    {
        /// <summary>
        /// Erstellt eine neue Tagesarbeitszeitvorlage.
        /// </summary>
        /// <param name="dailyWorkScheduleTemplate">Tagesarbeitszeitvorlage-Dto mit den Informationen.</param>
        /// <returns>Die erstellte Tagesarbeitszeitvorlage.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<DailyWorkScheduleTemplateDto> CreateDailyWorkScheduleTemplateAsync(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert alle Tagesarbeitszeitvorlagen.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Liste aller Tagesarbeitszeitvorlagen.</returns>
        Task<IEnumerable<DailyWorkScheduleTemplateDto>> GetDailyWorkScheduleTemplatesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Tagesarbeitszeitvorlage mit der angegebenen Id.
        /// </summary>
        /// <param name="dailyWorkScheduleTemplateId">Die Id der Tagesarbeitszeitvorlage.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Tagesarbeitszeitvorlage.</returns>
        Task<DailyWorkScheduleTemplateDto> GetDailyWorkScheduleTemplateAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Speichert die Änderungen einer Tagesarbeitszeitvorlage.
        /// </summary>
        /// <param name="dailyWorkScheduleTemplate">Die Tagesarbeitszeitvorlage.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die bearbeitete Tagesarbeitszeitvorlage.</returns>
        Task<DailyWorkScheduleTemplateDto> EditDailyWorkScheduleTemplateAsync(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht die angegebene Tagesarbeitszeitvorlage.
        /// </summary>
        /// <param name="dailyWorkScheduleTemplateId">Die Id der Tagesarbeitszeitvorlage.</param>
        /// <returns>Die gelöschte Tagesarbeitszeitvorlage.</returns>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        Task<DailyWorkScheduleTemplateDto> DeleteDailyWorkScheduleTemplateAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Prüft, ob eine Tagesarbeitszeitvorlage mit der angegebenen Id existiert.
        /// </summary>
        /// <param name="dailyWorkScheduleTemplateId">Die Id der Tagesarbeitszeitvorlage.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns><c>true</c>, wenn eine Tagesarbeitszeitvorlage existiert; <c>false</c> sonst.</returns>
        Task<bool> IsDailyWorkScheduleTemplateExistingAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default);
    }
}
