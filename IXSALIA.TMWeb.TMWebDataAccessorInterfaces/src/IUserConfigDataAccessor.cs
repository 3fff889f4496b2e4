using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Reads and writes per-user configuration values stored as strings and addressed by a key. The
    /// edit method returns the value as stored. Interpreting or parsing a value is left to the
    /// caller, since only strings pass through this contract.
    /// </summary>
    public interface IUserConfigDataAccessor
    {
        /// <summary>
        /// Gets the value for the config key of the given user.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="key">The key if the config entry you want to get.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>The requested value.</returns>
        Task<string> GetUserConfigValueAsync(long userId, string key, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits an user config entry in the database via key and value.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>The edited value.</returns>
        Task<string> EditUserConfigValueAsync(long userId, string key, string value, CancellationToken cancellationToken = default);
    }
}
