using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification
{
    /// <summary>
    /// A model data for the error history notification settings for an user.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorHistoryUserNotificationSettingsDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorHistoryUserNotificationSettingsDto"/> class.
        /// </summary>
        public ErrorHistoryUserNotificationSettingsDto()
        {
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        public long UserId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to notify the error via email.
        /// </summary>
        /// <value>
        ///   <c>true</c> if to notify the error via email; otherwise, <c>false</c>.
        /// </value>
        public bool NotifyViaEmail { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to notify the error via the application notification popup.
        /// </summary>
        /// <value>
        ///   <c>true</c> if to notify the error via notification popup; otherwise, <c>false</c>.
        /// </value>
        public bool NotifyViaNotification { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use extended notification. If this value is true,
        /// the <see cref="ErrorHistoryUserNotificationWithEmailSettingsDto.EmailStateForErrorCategories"/>
        /// will be considered for the email notification, else only the <see cref="NotifyViaEmail"/> will be considered.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use extended notification]; otherwise, <c>false</c>.
        /// </value>
        public bool UseExtendedNotification { get; set; }
    }
}
