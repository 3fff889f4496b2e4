/*
 * Applies user rules on top of IUserDataAccessor. Most reads pass straight through, but create,
 * edit and delete first validate their input and only then persist. The checks are name and email
 * patterns, LDAP existence via ILdapCacheCore, an active staff member via a lazily resolved
 * IStaffCore, and protection of predefined users. After a successful create, edit or delete, each
 * subscribed observer is called inline, in subscription order, with a UserChangedEvent carrying
 * the dto the accessor returned. Detailed-user reads strip role rights not in
 * UsableEntities.UsableRights, and email resolution picks the user's own address or the assigned
 * staff's address depending on the user's source type.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.Ldap;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore
{
    public class UserCore : IUserCore
    {
        private readonly IUserDataAccessor userDataAccessor;
        private readonly ILdapCacheCore ldapCacheCore;
        /// <summary>
        /// Resolved only on first access of StaffCore, and only CheckAssignedStaffAsync accesses
        /// it, so constructing UserCore does not build an IStaffCore.
        /// </summary>
        private readonly Lazy<IStaffCore> lazyStaffCore;

        private IStaffCore StaffCore => lazyStaffCore.Value;

        /// <summary>
        /// Filled by Subscribe, which skips duplicates; this same list instance is handed to every
        /// Unsubscriber it returns.
        /// </summary>
        private readonly IList<IObserver<UserChangedEvent>> observers = new List<IObserver<UserChangedEvent>>();

        public UserCore(
            IUserDataAccessor userDataAccessor,
            ILdapCacheCore ldapCacheCore,
            Lazy<IStaffCore> lazyStaffCore
        )
        {
            this.ldapCacheCore = ldapCacheCore;
            this.userDataAccessor = userDataAccessor;
            this.lazyStaffCore = lazyStaffCore;
        }

        public async Task<DetailedUserDto> CreateUserAsync(DetailedUserDto userDto, CancellationToken cancellationToken = default)
        {
            // Validation runs before any persistence, so an invalid name or email throws without
            // touching the store; an empty email is allowed.
            CheckUserName(userDto.UserName);
            CheckEmailAddress(userDto.Email);

            if (userDto.IsLdapUser)
            {
                // Only LDAP users must already exist in the directory cache; a missing one throws
                // LdapUserNotExistingException.
                await CheckLdapUserIsExisting(userDto.UserName, cancellationToken);
            }

            // A new user always starts with its own address as email source, whatever the caller
            // set, and this is written into the caller's dto as well.
            userDto.EmailAddressSourceType = UserEmailAddressSourceType.EmailAddressOfUser;

            var createdUser = await userDataAccessor.CreateUserAsync(userDto, cancellationToken);

            // Observers run inline after the user is stored, so an exception thrown by an observer
            // reaches the caller although the user already exists.
            foreach (var observer in observers)
            {
                observer.OnNext(new UserChangedEvent(ChangedEventType.Added, createdUser));
            }

            return createdUser;
        }

        public Task<IEnumerable<long>> GetIdsOfUsersAsync(CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetIdsOfUsersAsync(cancellationToken);
        }

        public Task<IList<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetUsersWithEmailAndStaffAsync(cancellationToken);
        }

        public Task<IEnumerable<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(IEnumerable<long> userIds, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetUsersWithEmailAndStaffAsync(userIds, cancellationToken);
        }

        public Task<IEnumerable<UserDto>> GetLdapUsersAsync(CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetLdapUsersAsync(cancellationToken);
        }

        public async Task<DetailedUserDto> GetDetailedUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            var detailedUser = await userDataAccessor.GetDetailedUserAsync(userId, cancellationToken);

            // Mutates the returned object in place, keeping only usable rights in each of its
            // roles.
            FilterUserRegardingUserRights(detailedUser);

            return detailedUser;
        }

        public async Task<DetailedUserDto?> GetDetailedUserAsync(string userName, CancellationToken cancellationToken = default)
        {
            var detailedUser = await userDataAccessor.GetDetailedUserAsync(userName, cancellationToken);

            // Unlike the id overload, a lookup by name may yield null, which is returned as is.
            if (detailedUser != null)
            {
                FilterUserRegardingUserRights(detailedUser);
            }

            return detailedUser;
        }


        public async Task<UserWithLoginInfoDto> GetUserByEmailAsync(string email, CancellationToken cancellationToken = default)
        {
            var user = await userDataAccessor.GetUserByEmailAsync(email, cancellationToken);

            // Filtering is applied to the loaded user before conversion, so Parse already receives
            // only usable rights.
            FilterUserRegardingUserRights(user);

            return UserWithLoginInfoDto.Parse(user);
        }

        public Task<long> GetUserIdByUserNameAsync(string userName, CancellationToken cancellationToken = default)
        {
            // Rejects a null name before the store is queried.
            CheckUtils.EnsureNotNull(userName);

            return userDataAccessor.GetUserIdByUserNameAsync(userName, cancellationToken);
        }

        public Task<UserDto> GetUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetBasicUserAsync(userId, cancellationToken);
        }

        public Task<UserWithEmailAndStaffDto> GetUserWithEmailAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetUserWithEmailAsync(userId, cancellationToken);
        }

        public Task<UserWithLoginInfoDto> GetUserWithLoginInfoAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetUserWithLoginInfoAsync(userId, cancellationToken);
        }

        public Task<UserWithLoginInfoDto?> GetUserWithLoginInfoAsync(string userName, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetUserWithLoginInfoAsync(userName, cancellationToken);
        }

        public Task<UserWithStaffDto> GetUserWithStaffAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetBasicUserWithStaffAsync(userId, cancellationToken);
        }

        public Task<UserWithRolesAndStaffId> GetUserWithRolesAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetUserWithRolesAsync(userId, cancellationToken);
        }

        public Task<bool> IsUserNameAlreadyTakenAsync(string username, long idOfUserToIgnore = 0, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.IsUserNameAlreadyTakenAsync(username, idOfUserToIgnore, cancellationToken);
        }

        public Task<long?> GetStaffIdFromUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetStaffIdFromUserAsync(userId, cancellationToken);
        }

        public async Task<long> GetAssignedStaffIdFromUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            var staffId = await GetStaffIdFromUserAsync(userId, cancellationToken);

            if (staffId.HasValue)
            {
                return staffId.Value;
            }

            // Turns a missing staff link into UserHasNoAssignedStaffException instead of returning
            // null.
            throw new UserHasNoAssignedStaffException();
        }

        public async Task<string?> GetEmailAddressOfUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            var user = await GetUserWithEmailAsync(userId, cancellationToken);

            return GetEmailAddressOfUser(user);
        }

        public string? GetEmailAddressOfUser(IUserWithEmailAndStaffDto user)
        {
            CheckUtils.EnsureNotNull(user);

            // If the source is EmailAddressOfAssignedStaffOfUser but the user has no staff, or the
            // staff has no email, the user's own Email is returned; any other enum value throws
            // NotSupportedException.
            switch (user.EmailAddressSourceType)
            {
                case UserEmailAddressSourceType.EmailAddressOfUser:
                    return user.Email;

                case UserEmailAddressSourceType.EmailAddressOfAssignedStaffOfUser:
                    return user.Staff?.Email ?? user.Email;

                default:
                    throw new NotSupportedException();
            }
        }

        public async Task<string> GetDefinedEmailAddressOfUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            var emailAddress = await GetEmailAddressOfUserAsync(userId, cancellationToken);

            // Null, empty and whitespace-only addresses all count as undefined and throw;
            // otherwise the non-null address is returned.
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                throw new UserEmailAddressIsNotDefinedException();
            }

            return emailAddress!;
        }

        public async Task EditUserAsync(DetailedUserDto user, CancellationToken cancellationToken = default)
        {
            CheckUserName(user.UserName);
            CheckEmailAddress(user.Email);

            // Editing rejects linking a deactivated staff member; a null StaffId skips this check.
            await CheckAssignedStaffAsync(user.StaffId, cancellationToken);

            if (user.IsLdapUser)
            {
                await CheckLdapUserIsExisting(user.UserName, cancellationToken);
            }

            // Whether the user is predefined is read from the stored state, so the incoming dto's
            // flag plays no part in this check.
            var userBeforeEdit = await GetUserAsync(user.Id, cancellationToken);

            // A predefined user may be edited but never switched to an LDAP user.
            if (userBeforeEdit.IsPredefined && user.IsLdapUser)
            {
                throw new PredefinedUserCannotBeChangedToLdapUserException();
            }

            var editedUser = await userDataAccessor.EditUserAsync(user, cancellationToken);

            foreach (var observer in observers)
            {
                observer.OnNext(new UserChangedEvent(ChangedEventType.Edited, editedUser));
            }
        }

        public Task RemoveStaffFromUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.RemoveStaffFromUserAsync(userId, cancellationToken);
        }

        public async Task<DetailedUserDto> DeleteUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            var user = await GetUserAsync(userId, cancellationToken);

            // The predefined check comes before the delete call, so nothing is removed when
            // deletion is refused.
            if (user.IsPredefined)
            {
                throw new PredefinedUserCannotBeDeletedException();
            }

            var deletedUser = await userDataAccessor.DeleteUserAsync(userId, cancellationToken);

            foreach (var observer in observers)
            {
                observer.OnNext(new UserChangedEvent(ChangedEventType.Deleted, deletedUser));
            }

            return deletedUser;
        }

        public IEnumerable<UserRightType> GetUserRightTypes()
        {
            return UsableEntities.UsableRights;
        }

        public async Task<IEnumerable<UserRightDto>> GetUserRightsAsync(CancellationToken cancellationToken = default)
        {
            var userRights = await userDataAccessor.GetUserRightsAsync(cancellationToken);

            // Applies the same usable-rights filter as the role filtering, here to the catalogue
            // of all rights.
            return userRights.Where(r => UsableEntities.UsableRights.Contains(r.Type));
        }

        private void CheckUserName(string userName)
        {
            // Whole-string match of 3 to 30 characters from ASCII letters, digits, ä ö ü in both
            // cases, ß, hyphen, underscore, dot and @. For example "ab" fails on length and
            // "j.doe@x" passes; a null name makes Regex.IsMatch throw ArgumentNullException.
            if (!Regex.IsMatch(userName, "^[a-zA-Z0-9äÄöÖüÜß\\-_.@]{3,30}$", RegexOptions.None))
            {
                throw new UserNameIsInvalidException();
            }
        }

        private async Task CheckLdapUserIsExisting(string userName, CancellationToken cancellationToken)
        {
            var ldapUser = await ldapCacheCore.GetUserByName(userName, cancellationToken);

            if (ldapUser == null)
            {
                throw new LdapUserNotExistingException();
            }
        }

        private void CheckEmailAddress(string emailAddress)
        {
            // Only null and empty are skipped; a whitespace-only string goes on and fails the
            // pattern below.
            if (string.IsNullOrEmpty(emailAddress)) // email address not provided
            {
                return;
            }

            // Requires exactly one @, a non-empty local part of letters, digits and the listed
            // symbols, and a domain of dot-separated labels of letters, digits and hyphens. No
            // top-level label is needed, so "a@b" passes, while "a@b." fails because a dot must be
            // followed by a label.
            if (!Regex.IsMatch(emailAddress,
                @"^[a-zA-Z0-9.!#$%&'*+\/=?^_`{|}~-]+@[a-zA-Z0-9-]+(?:\.[a-zA-Z0-9-]+)*$", RegexOptions.None))
            {
                throw new UserEmailAddressIsInvalidException();
            }
        }

        private async Task CheckAssignedStaffAsync(long? staffId, CancellationToken cancellationToken = default)
        {
            if (!staffId.HasValue)
            {
                return;
            }

            // Inactive staff throws with its number, forename and surname passed to the exception.
            var staff = await StaffCore.GetStaffAsync(staffId.Value, cancellationToken);

            if (!staff.IsActive)
            {
                throw new DeactivatedStaffCannotBeAssignedException(staff.StaffNumber, staff.Forename, staff.Surname);
            }
        }

        public void SubscribeMany(IObserver<UserChangedEvent>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<UserChangedEvent> observer)
        {
            // Subscribing the same observer again adds no second entry, but each call still
            // returns a new Unsubscriber.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<UserChangedEvent>(observers, observer);
        }

        public static void FilterRolesRegardingCurrentlyPossibleUserRights(IEnumerable<RoleDto> roles)
        {
            foreach (var role in roles)
            {
                // Each role's Rights is replaced by a new list holding only usable rights in their
                // original order; roles are changed in place and nothing is returned.
                role.Rights = role.Rights.Where(r => UsableEntities.UsableRights.Contains(r)).ToList();
            }
        }

        public static void FilterUsersRegardingUserRights(IEnumerable<DetailedUserDto> users)
        {
            // Flattens the roles of all users into one list. A role object shared by several users
            // is filtered again on each occurrence, which gives the same result.
            FilterRolesRegardingCurrentlyPossibleUserRights(users.SelectMany(u => u.Roles).ToList());
        }

        public static void FilterUserRegardingUserRights(DetailedUserDto user)
        {
            FilterUsersRegardingUserRights(user.ToEnumerable());
        }

        public Task<IEnumerable<StaffWithEmailDto>> GetLinkableStaffForUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            return userDataAccessor.GetLinkableStaffForUserAsync(userId, cancellationToken);
        }

        public Task<bool> IsNoUserAvailableAsync(CancellationToken cancellationToken = default)
        {
            return userDataAccessor.IsNoUserAvailableAsync(cancellationToken);
        }

        public async Task<bool> IsStaffIdAlreadyAssignedToUserAsync(long staffId, CancellationToken cancellationToken = default)
        {
            return await userDataAccessor.IsStaffIdAlreadyAssignedToUserAsync(staffId, cancellationToken);
        }

        public async Task<bool> IsLdapUserAlreadyAssignedAsync(CancellationToken cancellationToken = default)
        {
            return await userDataAccessor.IsLdapUserAlreadyAssignedAsync(cancellationToken);
        }
    }
}
