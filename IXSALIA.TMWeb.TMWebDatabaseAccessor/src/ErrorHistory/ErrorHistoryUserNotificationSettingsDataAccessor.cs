/*
 * Reads and updates each user's error-history notification settings, including per-category flags
 * that record whether a notification email has been sent. Reads load users with their settings
 * through no-tracking queries, while updates use tracked queries so that changes made in memory
 * are written by SaveChangesAsync. A user without a settings row gets a new empty one when
 * settings are updated or an email is marked as sent. Resetting a category clears its sent flag
 * for every user at once, while marking a send sets the flag for a single user, adding the
 * category state if it is missing.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ErrorHistory;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Notification;
using IXSALIA.TMWeb.TMWebEntityModel.Utils;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Notification;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.ErrorHistory
{
    public class ErrorHistoryUserNotificationSettingsDataAccessor : BaseDataAccessor, IErrorHistoryUserNotificationSettingsDataAccessor
    {
        public ErrorHistoryUserNotificationSettingsDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Loads every user with settings and email states untracked, then maps each one in memory
        /// with ParseWithEmail; users without settings are passed on with null settings.
        /// </summary>
        public async Task<IEnumerable<ErrorHistoryUserNotificationWithEmailSettingsDto>> GetSettingsForAllUsersAsync(CancellationToken cancellationToken = default)
        {
            return (await GetUserWithErrorHistoryNotificationAndEmailSettingsQueryable(true).ToListAsync(cancellationToken))
                .Select(user => ErrorHistoryUserNotificationSettings.ParseWithEmail(user.Id, user.ErrorHistoryUserNotificationSettings))
                .ToList();
        }

        public async Task<ErrorHistoryUserNotificationSettingsDto> GetSettingsOfUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            // Untracked read; the user is looked up by id, and an unknown id becomes
            // UserNotFoundException rather than a null result.
            var user = await GetUserWithErrorHistoryNotificationSettingsQueryable(true).FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);
            if (user is null)
            {
                throw new UserNotFoundException(userId);
            }
            return ErrorHistoryUserNotificationSettings.Parse(userId, user.ErrorHistoryUserNotificationSettings);
        }

        public async Task<ErrorHistoryUserNotificationSettingsDto> UpdateSettingsOfUserAsync(ErrorHistoryUserNotificationSettingsDto settings, CancellationToken cancellationToken = default)
        {
            Library.Utils.Common.CheckUtils.EnsureNotNull(settings);

            // Tracked query, so the edits made by ImportDto are detected and saved.
            var userWithSettings = await GetUserWithErrorHistoryNotificationSettingsQueryable(false).FirstOrDefaultAsync(user => user.Id == settings.UserId, cancellationToken);
            if (userWithSettings is null)
            {
                throw new UserNotFoundException(settings.UserId);
            }
            // A user who has never had settings gets a new settings object, which the save
            // inserts.
            if (userWithSettings.ErrorHistoryUserNotificationSettings is null)
            {
                userWithSettings.ErrorHistoryUserNotificationSettings = new ErrorHistoryUserNotificationSettings();
            }
            userWithSettings.ErrorHistoryUserNotificationSettings.ImportDto(settings);
            await Entities.SaveChangesAsync(cancellationToken);
            // Returns the stored settings converted back to a DTO after the save.
            return userWithSettings.ErrorHistoryUserNotificationSettings.ToDto();
        }

        public async Task ResetEmailStateForErrorCategoryAsync(ErrorCategoryOfErrorHistoryType category, CancellationToken cancellationToken = default)
        {
            // Tracked query over the email states of all users with settings; both sides of the
            // category comparison are cast to int before comparing.
            var emailStates = await GetUserWithErrorHistoryNotificationAndEmailSettingsQueryable(false)
                .Where(user => user.ErrorHistoryUserNotificationSettings != null)
                .SelectMany(user => user.ErrorHistoryUserNotificationSettings.EmailStateForErrorCategories)
                .Where(emailStateForErrorCategory => (int)emailStateForErrorCategory.Category == (int)category)
                .ToListAsync(cancellationToken);
            // Only the sent flags change; an empty match list still leads to a save that has
            // nothing to write.
            foreach (var emailState in emailStates)
            {
                emailState.IsEmailSent = false;
            }
            await Entities.SaveChangesAsync(cancellationToken);
        }

        public async Task SetSentEmailForErrorCategoryAsync(ErrorCategoryOfErrorHistoryType category, long userId, CancellationToken cancellationToken = default)
        {
            // Tracked query including email states, so an existing state for the category can be
            // updated in place.
            var user = await GetUserWithErrorHistoryNotificationAndEmailSettingsQueryable(false).FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);
            if (user is null)
            {
                throw new UserNotFoundException(userId);
            }
            if (user.ErrorHistoryUserNotificationSettings is null)
            {
                user.ErrorHistoryUserNotificationSettings = new ErrorHistoryUserNotificationSettings();
            }
            // Looks for at most one state per category; SingleOrDefault throws if a user has two
            // states with the same category.
            var emailState = user.ErrorHistoryUserNotificationSettings.EmailStateForErrorCategories.SingleOrDefault((emailStates) => emailStates.Category == category);
            if (emailState != null)
            {
                emailState.IsEmailSent = true;
            }
            else 
            { 
                // With no state for the category yet, a new one is added already marked as sent.
                user.ErrorHistoryUserNotificationSettings.EmailStateForErrorCategories.Add(new EmailStateForErrorCategory
                {
                    Category = category,
                    IsEmailSent = true,
                });
            }
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Loads users with their settings only; asNoTracking is true for read-only callers and
        /// false when changes must be saved.
        /// </summary>
        private IQueryable<User> GetUserWithErrorHistoryNotificationSettingsQueryable(bool asNoTracking)
        {
            var queryable = Entities.User.Include(user => user.ErrorHistoryUserNotificationSettings);
            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }
            return queryable;
        }

        /// <summary>
        /// Like the helper above, but also loads each settings row's email states, which the
        /// email-flag methods and the all-users read need.
        /// </summary>
        private IQueryable<User> GetUserWithErrorHistoryNotificationAndEmailSettingsQueryable(bool asNoTracking)
        {
            var queryable = Entities.User
                .Include(user => user.ErrorHistoryUserNotificationSettings)
                .Include(user => user.ErrorHistoryUserNotificationSettings.EmailStateForErrorCategories);
            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }
            return queryable;
        }
    }
}
