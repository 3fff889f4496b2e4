namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.Staff;
    using IXSALIA.TMWeb.TMWebModel.User;
    using IXSALIA.TMWeb.TMWebModel.User.UserRight;
    using IXSALIA.TMWeb.TMWebUtils;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all user related functions.
    ///</summary>
    public interface IUserCore : ITMWebObservable<UserChangedEvent>
    {
        /// <summary>
        /// Creates a new user with the values of the given user info object asynchronously.
        ///</summary>
        /// <param name="userDto"><see cref="DetailedUserDto"/> object to create a new user with.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DetailedUserDto> CreateUserAsync(
            DetailedUserDto userDto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the IDs of all users asynchronously.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<long>> GetIdsOfUsersAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all <see cref="UserWithEmailAndStaffDto"/> objects asynchronously.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IList<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all LDAP <see cref="UserDto">users</see> asynchronously.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<UserDto>> GetLdapUsersAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="UserWithEmailAndStaffDto"/> objects of the <see cref="DetailedUserDto">users</see> 
        /// with the given IDs asynchronously.
        ///</summary>
        /// <param name="userIds">User IDs of <see cref="DetailedUserDto">users</see> whose <see cref="UserWithEmailAndStaffDto"/> objects is to 
        /// be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(
            IEnumerable<long> userIds,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="DetailedUserDto"/> object for the <see cref="DetailedUserDto"/> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of the <see cref="DetailedUserDto"/> whose associated <see cref="DetailedUserDto"/> object is to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DetailedUserDto?> GetDetailedUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="DetailedUserDto"/> object for the <see cref="DetailedUserDto"/> with the given login asynchronously.
        ///</summary>
        /// <param name="userName">User name of user whose associated <see cref="DetailedUserDto"/> object is to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DetailedUserDto?> GetDetailedUserAsync(
            string userName,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="DetailedUserDto"/> which has the given email address asynchronously.
        ///</summary>
        /// <param name="email">Email address of user.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserWithLoginInfoDto?> GetUserByEmailAsync(
            string? email,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the user ID of the user with the given login asynchronously.
        ///</summary>
        /// <param name="userName">User name of user to retrieves his/her user ID.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<long> GetUserIdByUserNameAsync(
            string userName,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the user with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of user to retrieve.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserDto?> GetUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the user with the given ID asynchronously.
        /// </summary>
        /// <param name="userId">ID of user to retrieve.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserWithEmailAndStaffDto?> GetUserWithEmailAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="DetailedUserDto"/> object for the <see cref="DetailedUserDto"/> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of the <see cref="DetailedUserDto"/> whose associated <see cref="DetailedUserDto"/> object is to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserWithStaffDto?> GetUserWithStaffAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="DetailedUserDto"/> object for the <see cref="DetailedUserDto"/> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of the <see cref="DetailedUserDto"/> whose associated <see cref="DetailedUserDto"/> object is to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserWithLoginInfoDto?> GetUserWithLoginInfoAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="DetailedUserDto"/> object for the <see cref="DetailedUserDto"/> with the given login asynchronously.
        ///</summary>
        /// <param name="userName">User name of user whose associated <see cref="DetailedUserDto"/> object is to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserWithLoginInfoDto?> GetUserWithLoginInfoAsync(
            string userName,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the user with roles with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of user to retrieve with roles.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserWithRolesAndStaffId?> GetUserWithRolesAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if there is already a <see cref="DetailedUserDto"/> with the given login existing asynchronously.
        ///</summary>
        /// <param name="username">User name to check.</param>
        /// <param name="idOfUserToIgnore">Optional. ID of user which is current user and shall be excluded from check.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<bool> IsUserNameAlreadyTakenAsync(
            string username,
            long idOfUserToIgnore = 0,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the associated staff ID of the <see cref="UserDto">user</see> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of user to retrieves his/her associated staff ID.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<long?> GetStaffIdFromUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the associated staff ID of the <see cref="UserDto">user</see> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of user to retrieves his/her associated staff ID.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<long> GetAssignedStaffIdFromUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the used email address of the <see cref="UserDto">user</see> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of user to retrieve email address for.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<string?> GetEmailAddressOfUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the used email address of the given <see cref="IUserWithEmailAndStaffDto"/> object.
        ///</summary>
        /// <param name="user"><see cref="IUserWithEmailAndStaffDto"/> to retrieve email address for.</param>
        string? GetEmailAddressOfUser(
            IUserWithEmailAndStaffDto user);

        /// <summary>
        /// Retrieves the email address of the <see cref="UserDto">user</see> with the given ID if one is available, 
        /// otherwise the email address of the assigned <see cref="StaffDto">staff</see> is returned asynchronously.
        ///</summary>
        /// <param name="userId">ID of user to retrieve email address for.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<string?> GetDefinedEmailAddressOfUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Modifies the <see cref="DetailedUserDto"/> object of a <see cref="DetailedUserDto"/> from another  
        /// <see cref="DetailedUserDto"/> object asynchronously.
        ///</summary>
        /// <param name="user"><see cref="DetailedUserDto"/> object to edit the <see cref="DetailedUserDto"/> object of 
        /// a <see cref="DetailedUserDto"/> from.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task EditUserAsync(
            DetailedUserDto user,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Removes the assignment betwween the <see cref="DetailedUserDto"/> with the given ID and its associated  
        /// <see cref="IXSALIA.TMWeb.TMWebModel.Staff.StaffDto">staff</see> asynchronously.
        ///</summary>
        /// <param name="userId">ID of <see cref="DetailedUserDto"/> whose assignment to the associated <see cref="StaffDto"/> is 
        /// to be removed.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task RemoveStaffFromUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the <see cref="DetailedUserDto"/> with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of <see cref="DetailedUserDto"/> which is to be deleted.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DetailedUserDto?> DeleteUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all available <see cref="UserRightType">user rights</see>.
        ///</summary>
        IEnumerable<UserRightType> GetUserRightTypes();

        /// <summary>
        /// Retrieves all <see cref="UserRightDto">user rights</see> asynchronously.
        ///</summary>
        Task<IEnumerable<UserRightDto>> GetUserRightsAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all <see cref="IXSALIA.TMWeb.TMWebModel.Staff.StaffDto"/> objects 
        /// which has an email address that can be linked to a 
        /// <see cref="IXSALIA.TMWeb.TMWebModel.User.UserDto"/> with the given ID asynchronously.
        ///</summary>
        ///<param name="userId">ID of user which is to be linked to a  
        /// <see cref="IXSALIA.TMWeb.TMWebModel.Staff.StaffDto"/> and therefore whose associated email  address is to be looked for  
        /// <see cref="IXSALIA.TMWeb.TMWebModel.Staff.StaffDto"/> objects.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<StaffWithEmailDto>> GetLinkableStaffForUserAsync(
            long userId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if no <see cref="UserDto">user</see> object is available.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<bool> IsNoUserAvailableAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if another user is already assigned to the staff with the given ID.
        ///</summary>
        /// <param name="staffId">ID of <see cref="IXSALIA.TMWeb.TMWebModel.Staff.StaffDto"/> which is to be checked.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<bool> IsStaffIdAlreadyAssignedToUserAsync(
            long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks whether another user is already assigned to the ldap user asynchronously.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<bool> IsLdapUserAlreadyAssignedAsync(
            CancellationToken cancellationToken = default);
    }
}
