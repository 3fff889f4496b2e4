/*
 * Coordinates directory features: login against the configured domain, searching cached directory
 * users who are not yet stored as application users, refreshing that cache from the directory, and
 * validating and timing the cron-style refresh interval. Settings come from the configuration
 * core, directory calls go through the connection core, and results land in the shared cache core.
 * Saving the configuration clears the cache, so searches return nothing until
 * RefreshLdapUserCacheAsync rebuilds it.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap;
using IXSALIA.TMWeb.TMWebModel.Configuration;
using IXSALIA.TMWeb.TMWebModel.Ldap;
using IXSALIA.TMWeb.TMWebModel.User;
using Quartz;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Ldap;

public class LdapCore : ILdapCore
{
    private static readonly ILogger logger = LoggingFactory.CreateLogger<LdapCore>();
    private readonly IUserCore userCore;
    private readonly IConfigurationCore configurationCore;
    private readonly ILdapCacheCore ldapCacheCore;
    private readonly ILdapConnectionCore ldapConnectionCore;

    public LdapCore(
        IUserCore userCore,
        IConfigurationCore configurationCore,
        ILdapConnectionCore ldapConnectionCore,
        ILdapCacheCore ldapCacheCore)
    {
        this.userCore = userCore;
        this.configurationCore = configurationCore;
        this.ldapConnectionCore = ldapConnectionCore;
        this.ldapCacheCore = ldapCacheCore;
    }

    public async Task<bool> LoginAsync(
        string userName, string password, CancellationToken cancellationToken = default)
    {
        try
        {
            var ldapConfiguration = await configurationCore.GetLdapConfigurationAsync(cancellationToken);

            // Without a non-empty domain no directory call is made and the login falls through to
            // false; any exception is logged and also yields false.
            if (!string.IsNullOrEmpty(ldapConfiguration?.Domain))
            {
                return await ldapConnectionCore.LoginAsync(userName, password, ldapConfiguration.Domain, ldapConfiguration.LdapPort, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            logger.Error($"Login for user {userName} failed, ex: {ex.Message}");
        }
        return false;
    }

    public async Task<IEnumerable<LdapUserDto>?> GetLdapUsersAsync(string search, CancellationToken cancellationToken = default)
    {
        Dictionary<string, LdapUserDto>? ldapUsers =
            await ldapCacheCore.GetUserCacheAsync(cancellationToken);

        var dbLdapUsers = await userCore.GetLdapUsersAsync(cancellationToken);

        // A search shorter than three characters, or a null cache, gives an empty result.
        // Otherwise account names are matched by case-insensitive prefix, so "jsm" finds "JSmith".
        // Any name already present as a stored user name, compared case-sensitively, is then
        // removed.
        var searchResultLdapUsers =
            (search.Length >= 3
             ? ldapUsers?.Values.Where(
                 ldapUser => ldapUser.SamAccountName.ToLower()
                                     .StartsWith(search.ToLower()))
                         .ToList()
             : new List<LdapUserDto>())
            ?.Where(
                ldapUser => !dbLdapUsers.Select(db => db.UserName)
                                        .Contains(ldapUser.SamAccountName));

        return searchResultLdapUsers ?? new List<LdapUserDto>();
    }

    public async Task<bool> RefreshLdapUserCacheAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            LdapConfigurationDto ldapConfiguration =
    await configurationCore.GetLdapConfigurationAsync(cancellationToken);

            IEnumerable<LdapUserDto> ldapUsers = new List<LdapUserDto>();

            // With a domain and at least one organizational unit, the query is limited to those
            // units. With a domain alone, the whole domain is queried. With an empty domain, the
            // cache is rebuilt empty rather than null.
            if (ldapConfiguration.Domain != string.Empty
                && ldapConfiguration.OrganizationalUnits != null
                && ldapConfiguration.OrganizationalUnits.Any())
            {
                ldapUsers = await ldapConnectionCore.QueryLdapUsersAsync(
                    ldapConfiguration.Domain,
                    ldapConfiguration.OrganizationalUnits,
                    cancellationToken
                );
            }
            else if (ldapConfiguration.Domain != string.Empty)
            {
                ldapUsers = await ldapConnectionCore.QueryLdapUsersAsync(ldapConfiguration.Domain, cancellationToken);
            }

            await ldapCacheCore.BuildUserCacheAsync(ldapUsers, cancellationToken);

        }
        catch (Exception ex)
        {
            // A failure in the query or the rebuild returns false; if the query throws, the cache
            // keeps its previous contents.
            logger.Error($"Error while refreshing ldap cache, ex: {ex.Message}");
            return false;
        }

        return true;
    }

    public Task<bool> IsLdapQueryIntervalValidAsync(
        string ldapQueryInterval, CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrEmpty(ldapQueryInterval))
        {
            return Task.FromResult(false);
        }

        try
        {
            // Quartz throws on a malformed expression, and any exception counts as invalid, as
            // does a null or empty string.
            CronExpression.ValidateExpression(ldapQueryInterval);
            return Task.FromResult(true);
        }
        catch
        {
            return Task.FromResult(false);
        }
    }

    public async Task<TimeSpan?> GetTimeToNextIntervalAsync(
        string ldapQueryInterval, CancellationToken cancellationToken = default)
    {
        if (await IsLdapQueryIntervalValidAsync(
            ldapQueryInterval, cancellationToken))
        {
            // Quartz returns null when no later fire time exists. For the hourly expression "0 0 *
            // * * ?" called at minute 15, the result is about 45 minutes.
            DateTimeOffset? findNextTime =
                new CronExpression(ldapQueryInterval).GetNextValidTimeAfter(DateTime.UtcNow);

            if (findNextTime != null)
            {
                return findNextTime.Value - DateTime.UtcNow;
            }
        }

        return null;
    }

    public async Task<bool> TestLdapConnectionSettingsAsync(string domain, int port, int timeoutSeconds,
        CancellationToken cancellationToken)
    {
        return await ldapConnectionCore.TestLdapConnectionSettingsAsync(domain, port, timeoutSeconds,
            cancellationToken);
    }

    public async Task<LdapConfigurationDto> SaveLdapConfigurationAsync(LdapConfigurationDto? ldapConfigurationDto, CancellationToken cancellationToken = default)
    {
        var editedLdapConfiguration = await configurationCore.SaveLdapConfigurationAsync(ldapConfigurationDto, cancellationToken);
        // Invalidation follows the save so that no users cached under the old domain or units
        // survive the change.
        await ldapCacheCore.InvalidateCacheAsync(cancellationToken);
        return editedLdapConfiguration;
    }

    public async Task<LdapConfigurationDto?> GetLdapConfigurationAsync(CancellationToken cancellationToken = default)
    {
        return await configurationCore.GetLdapConfigurationAsync(cancellationToken);
    }

    public async Task<bool> IsLdapConfiguredAsync(CancellationToken cancellationToken = default)
    {
        return await configurationCore.IsLdapConfiguredAsync(cancellationToken);
    }

    public Task<bool> AreOrganizationalUnitsValidAsync(
        IEnumerable<LdapOrganizationalUnitDto> organizationalUnits, CancellationToken cancellationToken = default)
    {
        // Accepts one or more comma-separated OU= components at the end of the name, each made of
        // word characters, spaces or hyphens. "OU=Sales,OU=Staff" passes, but "OU=Sales,DC=corp"
        // fails because it does not end in an OU= component.
        var regex = new Regex(@"(?:(?:OU)\=[\w\s-]+,)*(?:OU)\=[\w\s-]+$");

        // The first failing unit returns false; an empty collection returns true.
        foreach (LdapOrganizationalUnitDto organizationalUnit in organizationalUnits)
        {
            if (!regex.IsMatch(organizationalUnit.Name))
            {
                return Task.FromResult(false);
            }
        }

        return Task.FromResult(true);
    }
}
