/*
 * Declares one asynchronous mail step. The caller supplies both the newly added error entries and
 * the per-user notification settings with email data, so the step gets its recipients only from
 * that argument.
 */
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory
{
    public interface IErrorHistoryNotificationMailCore
    {
        Task SendEmailsAboutAddedErrorEntriesAsync(IEnumerable<ErrorEntryDto> addedErrorEntries, IEnumerable<ErrorHistoryUserNotificationWithEmailSettingsDto> userSettings, CancellationToken cancellationToken = default);
    }
}
