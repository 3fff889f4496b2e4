using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.License;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    public interface IUserDataAccessor : IDisposable
    {
        /// <summary>
        /// Creates a (detailed) user in the database.
        /// </summary>
        /// <param name="userDto"></param>
        /// <returns>Returns the new user (as detailed DTO) when successful.</returns>
        Task<DetailedUserDto> CreateUserAsync(DetailedUserDto userDto, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the ids all available users.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>All available user ids.</returns>
        Task<IEnumerable<long>> GetIdsOfUsersAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available users with email and status if assigned to staff.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>All users with email.</returns>
        Task<IList<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all ldap users.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>All users authenticated with LDAP.</returns>
        Task<IEnumerable<UserDto>> GetLdapUsersAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available users with email and status if assigned to staff.
        /// </summary>
        /// <param name="userIds">Id of the users to get.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>All users with email.</returns>
        Task<IEnumerable<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(IEnumerable<long> userIds, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the detailed user (all properties).
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>Return the detailed user</returns>
        Task<DetailedUserDto> GetDetailedUserAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the detailed user (all properties). (case insensitive)
        /// </summary>
        /// <param name="userName"></param>
        /// <returns>Return the detailed user</returns>
        Task<DetailedUserDto> GetDetailedUserAsync(string userName, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user with the email
        /// </summary>
        /// <param name="email"></param>
        Task<DetailedUserDto> GetUserByEmailAsync(string email, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the (basic) user by user name.
        /// </summary>
        /// <param name="userName"></param>
        /// <returns>Returns the id of the user when exists. Otherwise, the id equals 0 (<see cref="UserConstants.NO_USER_ID"/>), indicating that no user has been found.</returns>
        Task<long> GetUserIdByUserNameAsync(string userName, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the (basic) user.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>Returns the basic User</returns>
        Task<UserDto> GetBasicUserAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user with email.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>Returns the user</returns>
        Task<UserWithEmailAndStaffDto> GetUserWithEmailAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user with password details.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>Returns the user</returns>
        Task<UserWithLoginInfoDto> GetUserWithLoginInfoAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user with password details.
        /// </summary>
        /// <param name="userName"></param>
        /// <returns>Returns the user</returns>
        Task<UserWithLoginInfoDto> GetUserWithLoginInfoAsync(string userName, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the (basic) user with staff.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>Returns the user or null if it has not been found.</returns>
        Task<UserWithStaffDto> GetBasicUserWithStaffAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user with the user rights and the id of the staff member.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>An instance of the class <see cref="UserWithRolesAndStaffId"/> or null if the user has not been found.</returns>
        Task<UserWithRolesAndStaffId> GetUserWithRolesAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the number of workflow enabled users.
        /// </summary>
        Task<int> GetActivatedWorkflowUsersAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user's license settings.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>The requested license settings.</returns>
        Task<UserLicenseSettingsDto> GetUserLicenseSettingsAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the license settings of the user referenced by its id.
        /// </summary>
        /// <param name="userLicenseSettings"></param>
        /// <returns>The edited license settings.</returns>
        Task<UserLicenseSettingsDto> EditUserLicenseSettingsAsync(UserLicenseSettingsDto userLicenseSettings, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the amount of users in the table.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>The amount</returns>
        Task<int> GetAmountOfUsersAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the user name is already taken.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="idOfUserToIgnore">If this is given, the user is excluded from the check, e.g. in the editing process.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>true if the user name is already taken.</returns>
        Task<bool> IsUserNameAlreadyTakenAsync(string username, long idOfUserToIgnore = 0, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the staff id from the user if linked and available. Otherwise, null is returned.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Requested staff id.</returns>
        Task<long?> GetStaffIdFromUserAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the user in the database.
        /// </summary>
        /// <param name="userAsDto"></param>
        /// <param name="cancellationTokena"></param>
        /// <returns>The edited user.</returns>
        Task<DetailedUserDto> EditUserAsync(DetailedUserDto userAsDto, CancellationToken cancellationTokena = default);


        /// <summary>
        /// Removes the staff link from the given user.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="cancellationToken"></param>
        Task RemoveStaffFromUserAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes the user and removes the staff link from this user if available.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>The deleted user.</returns>
        Task<DetailedUserDto> DeleteUserAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available user rights in the database.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>All available user rights.</returns>
        Task<IEnumerable<UserRightDto>> GetUserRightsAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all staff objects with email that are not linked to any user account or are linked to the given user id.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="userId"></param>
        /// <returns>All staff objects which can be assigned to an user account.</returns>
        Task<IEnumerable<StaffWithEmailDto>> GetLinkableStaffForUserAsync(long userId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if no user has been created in the database scheme.
        /// </summary>
        /// <returns>true if no user has been created until now</returns>
        Task<bool> IsNoUserAvailableAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the staff id is already assigned to an user.
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>True if the staff id is already assigned to an user.</returns>
        Task<bool> IsStaffIdAlreadyAssignedToUserAsync(long staffId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the definit given predefined administrative user. (<see cref="UserConstants.ADMINISTRATIVE_PREDEFINED_USER_ID"/> must be used as id.)
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>The predefined user or null if it could not be found.</returns>
        Task<DetailedUserDto> GetPredefinedAdministrativeUserAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if there is an user which is assigned to an ldap user.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>True if there is an user which is assigned to an ldap user.</returns>
        Task<bool> IsLdapUserAlreadyAssignedAsync(CancellationToken cancellationToken = default);
    }
}
