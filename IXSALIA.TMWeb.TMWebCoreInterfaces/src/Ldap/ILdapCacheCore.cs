using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Ldap;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap
{
    /// <summary>
    /// Keeps directory users in memory keyed by string, so login and search avoid repeated slow
    /// directory queries.
    /// </summary>
    public interface ILdapCacheCore
    {
        /// <summary>
        ///     Gets LDAP user by username
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LdapUserDto> GetUserByName(string userName, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Gets a cache of all LDAP Users.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<Dictionary<string, LdapUserDto>> GetUserCacheAsync(CancellationToken cancellationToken = default);


        /// <summary>
        ///     Builds the LDAP user cache from the given users.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task BuildUserCacheAsync(IEnumerable<LdapUserDto> users, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Invalidates the LDAP user cache.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task InvalidateCacheAsync(CancellationToken cancellationToken = default);
    }
}
