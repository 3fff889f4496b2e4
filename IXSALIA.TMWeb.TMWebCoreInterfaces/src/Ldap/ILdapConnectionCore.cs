using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Configuration;
using IXSALIA.TMWeb.TMWebModel.Ldap;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap
{
    /// <summary>
    /// Talks to the directory directly with explicit domain and port, unlike the
    /// configuration-driven core service.
    /// </summary>
    public interface ILdapConnectionCore
    {
        /// <summary>
        ///     Checks whether the user may log in or not.
        ///     Returns a boolean indicating the result.
        ///     In case of exceptions, false will be returned.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> LoginAsync(string userName, string password, string domain, int port, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Queries all LDAP users resp. all members of active directory.
        ///     Attention: That may be really slow!
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<LdapUserDto>> QueryLdapUsersAsync(string domain, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Queries all LDAP users inside the given organizational unit (including nested OUs).
        ///     Attention: That may be really slow!
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<LdapUserDto>> QueryLdapUsersAsync(string domain, LdapOrganizationalUnitDto organizationUnit, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Queries all LDAP users inside the given organizational units (including nested OUs).
        ///     Attention: That may be really slow!
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<LdapUserDto>> QueryLdapUsersAsync(string domain, IEnumerable<LdapOrganizationalUnitDto> organizationUnits, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Checks whether LDAP is available or not for the given domain and port.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> TestLdapConnectionSettingsAsync(string domain, int port, int timeoutSeconds, CancellationToken cancellationToken);
    }
}
