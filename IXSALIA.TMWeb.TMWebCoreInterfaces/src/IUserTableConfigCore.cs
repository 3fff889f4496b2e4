#nullable enable

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebModel.UserTableConfig;
    using IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for all table config relevant functions.
    ///</summary>
    public interface IUserTableConfigCore
    {
        /// <summary>
        /// Retrieves all <see cref="UserTableConfigEntryDto">user table config entries</see> of the user with the given ID and the table type with 
        /// given type asynchronously.
        ///</summary>
        /// <param name="userId">The ID of the <see cref="UserDto"/> whose user table config entries are to be returned.</param>
        /// <param name="tableType">The <see cref="TableType"/> of which the associated <see cref="UserTableConfigEntryDto">user table config entries</see> are to be returned.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<UserTableConfigEntryDto>> GetConfigsAsync(
            long userId,
            TableType tableType,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the <see cref="UserTableConfigEntryDto"/> object of the user with the given ID and the table type with given type 
        /// with the configuration key asynchronously.
        ///</summary>
        /// <param name="userId">The ID of the <see cref="UserDto"/> whose <see cref="UserTableConfigEntryDto">user table config entry</see> is to be returned.</param>
        /// <param name="tableType">The <see cref="TableType"/> of which the associated <see cref="UserTableConfigEntryDto"/> is to be returned.</param>
        /// <param name="key"><see cref="UserTableConfigKey"/> to identify in what context the table configuration is used.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserTableConfigEntryDto> GetConfigAsync(
            long userId,
            TableType tableType,
            UserTableConfigKey key,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Modifies an existing <see cref="UserTableConfigEntryDto"/> object from another <see cref="IXSALIA.TMWeb.TMWebModel.UserTableConfig.UserTableConfigEntryDto"/> object asynchronously.
        ///</summary>
        /// <param name="entry"><see cref="IXSALIA.TMWeb.TMWebModel.UserTableConfig.UserTableConfigEntryDto"/> to edit an existing <see cref="UserTableConfigEntryDto"/> from.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserTableConfigEntryDto> EditConfigAsync(
            UserTableConfigEntryDto entry,
            CancellationToken cancellationToken = default);
    }
}
