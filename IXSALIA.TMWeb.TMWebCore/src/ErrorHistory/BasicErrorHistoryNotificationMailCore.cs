/*
 * Stands in as the mail sender for new error-history entries when no mail distribution is active.
 * It ignores both the entries and the user settings, logs a warning and completes at once without
 * sending anything.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ErrorHistory
{
    public class BasicErrorHistoryNotificationMailCore : IErrorHistoryNotificationMailCore
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<BasicErrorHistoryNotificationMailCore>();

        public BasicErrorHistoryNotificationMailCore()
        {
        }

        /// <summary>
        /// Returns an already completed task, so callers that await it continue without delay, and
        /// the cancellation token is never looked at.
        /// </summary>
        public Task SendEmailsAboutAddedErrorEntriesAsync(IEnumerable<ErrorEntryDto> addedErrorEntries, IEnumerable<ErrorHistoryUserNotificationWithEmailSettingsDto> userSettings, CancellationToken cancellationToken = default)
        {
            logger.Warn($"mails because of new error entries of the error history should be sent, but corresponding distribution module is not activated");

            return Task.CompletedTask;
        }
    }
}
