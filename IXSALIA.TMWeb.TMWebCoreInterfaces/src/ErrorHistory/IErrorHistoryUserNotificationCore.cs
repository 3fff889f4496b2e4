/*
 * Declares how per-user error history notification settings are read and updated. One call returns
 * email-enriched settings for all users, and the other two read or replace one user's plain
 * settings.
 */
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory
{
    public interface IErrorHistoryUserNotificationCore
    {
        Task<IEnumerable<ErrorHistoryUserNotificationWithEmailSettingsDto>> GetSettingsForAllUsersAsync(CancellationToken cancellationToken = default);
        Task<ErrorHistoryUserNotificationSettingsDto> GetSettingsOfUserAsync(long userId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike the getter, the update takes no user id parameter, and it returns a settings DTO
        /// of the same type.
        /// </summary>
        Task<ErrorHistoryUserNotificationSettingsDto> UpdateSettingsOfUserAsync(ErrorHistoryUserNotificationSettingsDto settings, CancellationToken cancellationToken = default);
    }
}
