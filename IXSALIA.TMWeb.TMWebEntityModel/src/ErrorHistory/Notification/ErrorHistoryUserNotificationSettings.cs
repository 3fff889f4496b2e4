using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Notification
{
    /// <summary>
    /// How a user wants to hear of new error history entries. The user's key is the key of the
    /// row; a user without a row gets no notification.
    /// </summary>
    public class ErrorHistoryUserNotificationSettings
    {
        public ErrorHistoryUserNotificationSettings()
        {
            EmailStateForErrorCategories = new List<EmailStateForErrorCategory>();
        }

        [Key]
        public long UserId { get; set; }

        public bool NotifyViaEmail { get; set; }

        public bool NotifyViaNotification { get; set; }

        public bool UseExtendedNotification { get; set; }

        /// <summary>
        /// Per error category whether an e-mail has been sent since the category was last reset.
        /// </summary>
        public virtual IList<EmailStateForErrorCategory> EmailStateForErrorCategories { get; set; }

        public ErrorHistoryUserNotificationSettingsDto ToDto()
        {
            return Parse(UserId, this);
        }

        public void ImportDto(ErrorHistoryUserNotificationSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            NotifyViaEmail = dto.NotifyViaEmail;
            NotifyViaNotification = dto.NotifyViaNotification;
            UseExtendedNotification = dto.UseExtendedNotification;
        }

        /// <summary>
        /// Settings that do not exist give a dto with every notification off.
        /// </summary>
        public static ErrorHistoryUserNotificationSettingsDto Parse(long userId, ErrorHistoryUserNotificationSettings settings)
        {
            return new ErrorHistoryUserNotificationSettingsDto
            {
                UserId = userId,
                NotifyViaEmail = settings?.NotifyViaEmail ?? false,
                NotifyViaNotification = settings?.NotifyViaNotification ?? false,
                UseExtendedNotification = settings?.UseExtendedNotification ?? false
            };
        }

        /// <summary>
        /// As Parse, with the e-mail state of each category that has one.
        /// </summary>
        public static ErrorHistoryUserNotificationWithEmailSettingsDto ParseWithEmail(long userId, ErrorHistoryUserNotificationSettings settings)
        {
            return new ErrorHistoryUserNotificationWithEmailSettingsDto
            {
                UserId = userId,
                NotifyViaEmail = settings?.NotifyViaEmail ?? false,
                NotifyViaNotification = settings?.NotifyViaNotification ?? false,
                UseExtendedNotification = settings?.UseExtendedNotification ?? false,
                EmailStateForErrorCategories = (settings?.EmailStateForErrorCategories ?? new List<EmailStateForErrorCategory>())
                    .GroupBy(emailState => emailState.Category)
                    .ToDictionary(group => group.Key, group => group.Any(emailState => emailState.IsEmailSent))
            };
        }
    }
}
