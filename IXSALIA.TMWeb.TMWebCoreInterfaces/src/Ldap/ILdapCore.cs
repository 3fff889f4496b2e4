using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Configuration;
using IXSALIA.TMWeb.TMWebModel.Ldap;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap
{
    /// <summary>
    /// Entry point for directory features driven by the saved LDAP configuration, including the
    /// cache refresh schedule.
    /// </summary>
    public interface ILdapCore
    {
        /// <summary>
        ///     Checks whether the user may log in or not.
        ///     Returns a boolean indicating the result.
        ///     In case of exceptions, false will be returned.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> LoginAsync(string userName, string password, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Queries all active directory accounts.
        ///     Returns the ones matching the given search string.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<LdapUserDto>> GetLdapUsersAsync(string search, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Queries all LDAP users and saves them to cache.
        ///     If LDAP is not activated, nothing will happen and false will be returned.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> RefreshLdapUserCacheAsync(CancellationToken cancellationToken = default);


        /// <summary>
        ///     Checks whether the given LDAP query interval is valid.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> IsLdapQueryIntervalValidAsync(string ldapQueryInterval, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Checks whether the given organizational units are valid.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> AreOrganizationalUnitsValidAsync(IEnumerable<LdapOrganizationalUnitDto> organizationalUnits, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Returns the time span until the next interval of the update logic. Returns null if interval is never.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<TimeSpan?> GetTimeToNextIntervalAsync(string ldapQueryInterval, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Checks whether LDAP is available or not for the given domain and port.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> TestLdapConnectionSettingsAsync(string domain, int port, int timeoutSeconds, CancellationToken cancellationToken);


        /// <summary>
        ///     Saves the LDAP configuration on the server.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LdapConfigurationDto> SaveLdapConfigurationAsync(LdapConfigurationDto ldapConfigurationDto, CancellationToken cancellationToken = default);


        /// <summary>
        ///     Gets the LDAP configuration.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LdapConfigurationDto> GetLdapConfigurationAsync(CancellationToken cancellationToken = default);


        /// <summary>
        ///     Checks whether LDAP is configured and enabled in general.
        /// </summary>
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<bool> IsLdapConfiguredAsync(CancellationToken cancellationToken = default);
    }
}
