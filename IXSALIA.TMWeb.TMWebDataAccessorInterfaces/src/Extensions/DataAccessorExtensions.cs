using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Extensions
{
    /// <summary>
    /// Guard helpers that turn a missing schedule or template into a typed exception, so callers
    /// can validate an id with one awaited call instead of checking a boolean themselves.
    /// </summary>
    public static class DataAccessorExtensions
    {
        /// <summary>
        /// Prüft, ob die Wochenarbeitszeit mit der Id <paramref name="weeklyWorkScheduleId"/> existiert.
        /// Wenn das nicht der Fall ist, wird eine <c>WeeklyWorkScheduleNotFoundException</c> geworfen.
        /// </summary>
        /// <param name="dataAccessor">Der Datenzugriff auf Wochenarbeitszeiten.</param>
        /// <param name="weeklyWorkScheduleId">Die Id der Wochenarbeitszeit, die geprüft werden soll.</param>
        public static async Task CheckIsWeeklyWorkScheduleExistingAsync(
            this IWeeklyWorkScheduleDataAccessor dataAccessor,
            long weeklyWorkScheduleId,
            CancellationToken cancellationToken = default)
        {
            // The existence check runs before anything else. A false result always ends in the
            // exception below, and the task only completes normally when the schedule exists.
            if (!await dataAccessor.IsWeeklyWorkScheduleExistingAsync(weeklyWorkScheduleId, cancellationToken))
            {
                // The missing id is passed to the exception so the caller can report which weekly
                // schedule was not found.
                throw new WeeklyWorkScheduleNotFoundException(weeklyWorkScheduleId);
            }
        }

        /// <summary>
        /// Prüft, ob die Tagesarbeitszeit mit der Id <paramref name="dailyWorkScheduleId"/> existiert.
        /// Wenn das nicht der Fall ist, wird eine <c>DailyWorkScheduleNotFoundException</c> geworfen.
        /// </summary>
        /// <param name="dataAccessor">Der Datenzugriff auf Wochenarbeitszeiten.</param>
        /// <param name="dailyWorkScheduleId">Die Id der Tagesarbeitszeit, die geprüft werden soll.</param>
        public static async Task CheckIsDailyWorkScheduleExistingAsync(
            this IWeeklyWorkScheduleDataAccessor dataAccessor,
            long dailyWorkScheduleId,
            CancellationToken cancellationToken = default)
        {
            // Daily schedules are checked through the weekly schedule accessor, so this helper
            // extends IWeeklyWorkScheduleDataAccessor rather than a separate daily accessor.
            if (!await dataAccessor.IsDailyWorkScheduleExistingAsync(dailyWorkScheduleId, cancellationToken))
            {
                // This is a different exception type from the weekly case, so callers can tell a
                // missing daily schedule from a missing weekly one.
                throw new DailyWorkScheduleNotFoundException(dailyWorkScheduleId);
            }
        }

        /// <summary>
        /// Prüft, ob die Tagesarbeitszeitvorlage mit der Id <paramref name="dailyWorkScheduleTemplateId"/> existiert.
        /// Wenn das nicht der Fall ist, wird eine <c>DailyWorkScheduleTemplateNotFoundException</c> geworfen.
        /// </summary>
        /// <param name="dataAccessor">Der Datenzugriff auf Tagesarbeitszeitvorlagen.</param>
        /// <param name="dailyWorkScheduleTemplateId">Die Id der Tagesarbeitszeitvorlage, die geprüft werden soll.</param>
        public static async Task CheckIsDailyWorkScheduleTemplateExistingAsync(
            this IDailyWorkScheduleTemplateDataAccessor dataAccessor,
            long dailyWorkScheduleTemplateId,
            CancellationToken cancellationToken = default)
        {
            // Templates have their own accessor, so this helper is only available on
            // IDailyWorkScheduleTemplateDataAccessor.
            if (!await dataAccessor.IsDailyWorkScheduleTemplateExistingAsync(dailyWorkScheduleTemplateId, cancellationToken))
            {
                // The missing template id is carried in the exception.
                throw new DailyWorkScheduleTemplateNotFoundException(dailyWorkScheduleTemplateId);
            }
        }
    }
}
