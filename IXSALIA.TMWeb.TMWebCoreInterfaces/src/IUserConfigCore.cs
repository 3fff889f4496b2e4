namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all user specific configuration value related functions.
    ///</summary>
    public interface IUserConfigCore
    {
        /// <summary>
        /// Retrieves the configuration value stored under the given key for the user with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of the user whose configuration value is to be retrieved.</param>
        /// <param name="key">Key of the configuration value.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<string> GetUserConfigValueAsync(
            long userId,
            string key,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Modifies the configuration value stored under the given key for the user with the given ID asynchronously.
        ///</summary>
        /// <param name="userId">ID of the user whose configuration value is to be modified.</param>
        /// <param name="key">Key of the configuration value.</param>
        /// <param name="value">New configuration value.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<string> EditUserConfigValueAsync(
            long userId,
            string key,
            string value,
            CancellationToken cancellationToken = default);
    }
}
