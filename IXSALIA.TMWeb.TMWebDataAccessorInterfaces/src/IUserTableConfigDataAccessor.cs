using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Contract for per-user table settings, grouped by table type. GetConfigsAsync returns every
    /// entry for one user and table type. GetConfigAsync narrows the result to one entry by adding
    /// the key. EditConfigAsync writes a single entry and returns it as stored.
    /// </summary>
    public interface IUserTableConfigDataAccessor
    {
        /// <summary>
        /// Edits the table configuration setting.
        /// </summary>
        /// <param name="userConfigTableEntry"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited table configurations.</returns>
        Task<UserTableConfigEntryDto> EditConfigAsync(UserTableConfigEntryDto userConfigTableEntry, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets a list of table configs of the user and table type.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="tableType"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A task containing the table configs.</returns>
        Task<IList<UserTableConfigEntryDto>> GetConfigsAsync(long userId, TableType tableType, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the last selected config setting of the user and table type.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="tableType"></param>
        /// <param name="userTableConfigKey"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the table configs.</returns>
        Task<UserTableConfigEntryDto> GetConfigAsync(long userId, TableType tableType, UserTableConfigKey userTableConfigKey, CancellationToken cancellationToken = default);

    }
}
