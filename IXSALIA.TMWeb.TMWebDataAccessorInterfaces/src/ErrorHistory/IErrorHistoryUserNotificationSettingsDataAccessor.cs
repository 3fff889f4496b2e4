/*
 * Declares the asynchronous contract for per-user notification settings of the error history.
 * Callers read the settings for one user or for all users, update one user's settings, and track
 * per error category whether an e-mail has been sent.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ErrorHistory
{
    public interface IErrorHistoryUserNotificationSettingsDataAccessor
    {
        
        /// <summary>
        /// Only the all-users read returns the WithEmailSettings DTO variant.
        /// </summary>
        Task<IEnumerable<ErrorHistoryUserNotificationWithEmailSettingsDto>> GetSettingsForAllUsersAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task<ErrorHistoryUserNotificationSettingsDto> GetSettingsOfUserAsync(long userId, CancellationToken cancellationToken = default(CancellationToken));
        Task<ErrorHistoryUserNotificationSettingsDto> UpdateSettingsOfUserAsync(
            ErrorHistoryUserNotificationSettingsDto settings,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Takes no user id, so it acts on a category for every user at once.
        /// SetSentEmailForErrorCategoryAsync instead marks a single user.
        /// </summary>
        Task ResetEmailStateForErrorCategoryAsync(ErrorCategoryOfErrorHistoryType category,
            CancellationToken cancellationToken = default(CancellationToken));

        Task SetSentEmailForErrorCategoryAsync(ErrorCategoryOfErrorHistoryType category, long userId,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
