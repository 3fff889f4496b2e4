namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.User;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all administrative user related functions.
    ///</summary>
    public interface IPredefinedUserCore
    {
        /// <summary>
        /// Retrieves the user object for the predefined administrative user asynchronously.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DetailedUserDto> GetPredefinedAdministrativeUserAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the predefined administrative user with the specified user name and password asynchronously.
        ///</summary>
        /// <param name="userName">User name of admin user.</param>
        /// <param name="password">Password of admin user.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<DetailedUserDto> CreatePredefinedAdministrativeUserAsync(
            string userName,
            string password,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Changes the password of the predefined administrative user asynchronously.
        ///</summary>
        /// <param name="password">New password.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task ChangePredefinedAdministrativeUserPasswordAsync(
            string password,
            CancellationToken cancellationToken = default);
    }
}
