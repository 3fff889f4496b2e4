/*
 * Holds an in-memory map of directory users keyed by account name, with one lock so that rebuilds,
 * invalidation and lookups do not interleave. The map stays null until it is built and returns to
 * null on invalidation; lookups against a null map yield null instead of failing.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap;
using IXSALIA.TMWeb.TMWebModel.Ldap;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Ldap;

public class LdapCacheCore : ILdapCacheCore
{
    private Dictionary<string, LdapUserDto>? ldapUsers;
    private readonly object syncObject;

    public LdapCacheCore()
    {
        syncObject = new object();
        ldapUsers = null;
    }

    public Task<LdapUserDto?> GetUserByName(string userName, CancellationToken cancellationToken = default)
    {
        lock (syncObject)
        {
            LdapUserDto? value = null;
            // The lookup is case-sensitive because the dictionary uses the default string
            // comparer.
            ldapUsers?.TryGetValue(userName, out value);
            return Task.FromResult(value);
        }
    }

    public Task<Dictionary<string, LdapUserDto>?> GetUserCacheAsync(CancellationToken cancellationToken = default)
    {
        lock (syncObject)
        {
            return Task.FromResult(ldapUsers);
        }
    }

    public Task BuildUserCacheAsync(IEnumerable<LdapUserDto>? users, CancellationToken cancellationToken = default)
    {
        lock (syncObject)
        {
            // Duplicates by account name are dropped first because ToDictionary throws on a
            // repeated key; a null input leaves the map null.
            ldapUsers = users?.Distinct(user => user.SamAccountName).ToDictionary(dto => dto.SamAccountName); ;
        }
        return Task.CompletedTask;
    }

    public Task InvalidateCacheAsync(CancellationToken cancellationToken = default)
    {
        lock (syncObject)
        {
            ldapUsers = null;
        }
        return Task.CompletedTask;
    }

}
