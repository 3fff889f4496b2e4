using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification
{
    /// <summary>
    /// A model data for the error history notification settings with email state for an user.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorHistoryUserNotificationWithEmailSettingsDto : ErrorHistoryUserNotificationSettingsDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorHistoryUserNotificationWithEmailSettingsDto"/> class.
        /// </summary>
        public ErrorHistoryUserNotificationWithEmailSettingsDto()
        {
        }

        /// <summary>
        /// Gets or sets the email state for error categories.
        /// </summary>
        /// <value>
        /// The email state for error categories.
        /// </value>
        public IDictionary<ErrorCategoryOfErrorHistoryType, bool>? EmailStateForErrorCategories { get; set; }
    }
}
