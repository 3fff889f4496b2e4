/*
 * Checks whether an LDAP server answers, validates a user's credentials against it, and lists
 * enabled domain users. The connection test runs an anonymous bind on a worker thread and races it
 * against a delay. Login builds an LDAP path and a user@domain id, then forces a bind through a
 * directory search. User queries run synchronous principal searches inside a worker task that is
 * polled once a second, so the caller's token can end the wait. The only shared state is the
 * static logger.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap;
using IXSALIA.TMWeb.TMWebModel.Configuration;
using IXSALIA.TMWeb.TMWebModel.Ldap;
using AuthenticationTypes = System.DirectoryServices.AuthenticationTypes;

namespace IXSALIA.TMWeb.TMWebLdap
{
    public class LdapConnectionCore : ILdapConnectionCore
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<LdapConnectionCore>();

        public async Task<bool> TestLdapConnectionSettingsAsync(string domain, int port, int timeoutSeconds, CancellationToken cancellationToken)
        {
            var authenticateLdap = Task.Run(() =>
            {
                return TestLdapConnectionAsync(domain, port, TimeSpan.FromSeconds(timeoutSeconds));
            });

            // True only if the test task wins the race and itself returns true. For example,
            // timeoutSeconds 5 gives a 5000 ms delay, so a 6 s bind loses and && skips awaiting
            // its result. A cancelled token completes the delay first, and WhenAny does not throw,
            // so the result is false.
            return await Task.WhenAny(authenticateLdap, Task.Delay(timeoutSeconds * 1000, cancellationToken)) == authenticateLdap && await authenticateLdap;
        }

        public Task<bool> LoginAsync(string userName, string password, string domain, int port, CancellationToken cancellationToken = default)
        {
            try
            {
                string ldapPath = CreateLdapPath(domain, port);
                string loginUser = CreateUserFullId(userName, domain);

                DirectorySearcher searcher = new DirectorySearcher(new DirectoryEntry(ldapPath, loginUser, password, AuthenticationTypes.Secure));
                // DirectoryEntry binds lazily, so FindOne is what actually sends the credentials.
                // A failed bind that surfaces as DirectoryServicesCOMException yields false; other
                // exception types propagate to the caller.
                searcher.FindOne();

                return Task.FromResult(true);
            }
            catch (DirectoryServicesCOMException)
            {
                return Task.FromResult(false);
            }
        }

        public async Task<IEnumerable<LdapUserDto>> QueryLdapUsersAsync(string domain, LdapOrganizationalUnitDto organizationUnit, CancellationToken cancellationToken = default)
        {
            // Delegates to the sequence overload, so both paths share the same wrapping and
            // cancellation handling.
            return await QueryLdapUsersAsync(domain, organizationUnit.ToEnumerable(), cancellationToken);
        }

        public async Task<IEnumerable<LdapUserDto>> QueryLdapUsersAsync(string domain, IEnumerable<LdapOrganizationalUnitDto> organizationUnits, CancellationToken cancellationToken = default)
        {
            return await WrapSynchronousTask(() =>
            {
                return QueryLdapUsersWithOrganizationalUnits(domain, organizationUnits);
            }, cancellationToken);
        }

        public async Task<IEnumerable<LdapUserDto>> QueryLdapUsersAsync(string domain, CancellationToken cancellationToken = default)
        {
            return await WrapSynchronousTask(() =>
            {
                return QueryLdapUsersWithoutOrganizationUnits(domain);
            }, cancellationToken);
        }

        private async Task<IEnumerable<LdapUserDto>> WrapSynchronousTask(Func<IEnumerable<LdapUserDto>> fetchLdapUsersTask, CancellationToken cancellationToken = default)
        {
            // The token passed to Task.Run only prevents the work from starting; once it is
            // running, the synchronous search cannot be interrupted.
            var queryLdapTask = Task.Run(() => {
                try
                {
                    return fetchLdapUsersTask.Invoke();
                } catch(Exception e)
                {
                    // If cancellation was already requested when the search failed, the error is
                    // logged and swallowed. Since the flag stays set, the caller throws at the
                    // ThrowIfCancellationRequested check and never receives this null.
                    if(cancellationToken.IsCancellationRequested)
                    {
                        logger.Error($"got error after cancellation of fetching ldap users, forget about result (error: {e.Message})");

                        return null;
                    }

                    logger.Error($"got error with fetching ldap users, re throw error ({e.Message})");
                    throw;
                }
            }, cancellationToken);

            // Completion is noticed up to a second late. A cancellation during the delay makes
            // Task.Delay throw TaskCanceledException, which ends the wait at once.
            while (!cancellationToken.IsCancellationRequested && !queryLdapTask.IsCompleted)
            {
                await Task.Delay(1000, cancellationToken);
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Reached only after the task has completed. If the search threw, Result rethrows its
            // exception wrapped in an AggregateException.
            return queryLdapTask.Result;
        }

        private IEnumerable<LdapUserDto> QueryLdapUsersWithOrganizationalUnits(string domain, IEnumerable<LdapOrganizationalUnitDto> organizationUnits)
        {
            var ldapUsers = new List<LdapUserDto>();
            string commonNamesOfDomain = GetCommonNamesFromDomain(domain);

            foreach (var organizationUnit in organizationUnits)
            {
                // The unit name is prefixed as given. For example, unit "OU=Sales" with domain
                // "a.b.org" gives container "OU=Sales,DC=a,DC=b,DC=org". Results are appended in
                // the order the units are supplied.
                PrincipalContext principalContext = new PrincipalContext(ContextType.Domain, domain, organizationUnit.Name + "," + commonNamesOfDomain);

                var usersFromOrganizationalUnit = QueryLdapUsers(principalContext);

                // AddRange enumerates the lazy query here, so these searches run inside the worker
                // task.
                ldapUsers.AddRange(usersFromOrganizationalUnit);
            }

            return ldapUsers;
        }
        
        private IEnumerable<LdapUserDto> QueryLdapUsersWithoutOrganizationUnits(string domain)
        {
            // Without a container, the search covers the domain's default naming context.
            PrincipalContext principalContext = new PrincipalContext(ContextType.Domain, domain);

            return QueryLdapUsers(principalContext);
        }

        private IEnumerable<LdapUserDto> QueryLdapUsers(PrincipalContext principalContext)
        {
            // Setting Enabled = true on the query-by-example principal restricts matches to
            // enabled accounts.
            PrincipalSearcher principalSearcher = new PrincipalSearcher(new UserPrincipal(principalContext) { Enabled = true });

            return QueryLdapUsers(principalSearcher);
        }

        private IEnumerable<LdapUserDto> QueryLdapUsers(PrincipalSearcher principalSearcher)
        {
            // Where and Select are lazy, so FindAll's results are read only when the returned
            // sequence is enumerated. For the path without units, that happens wherever the caller
            // enumerates it.
            return principalSearcher.FindAll().Where(principal => principal is UserPrincipal)
                .Select(principal => new LdapUserDto() { SamAccountName = principal.SamAccountName, DisplayName = principal.DisplayName, Email = (principal as UserPrincipal)?.EmailAddress });
        }

        /// <summary>
        /// Transforms "a.b.org" into "DC=a,DC=b,DC=org"
        /// </summary>
        /// <returns>The "common names" of the given domain</returns>
        private string GetCommonNamesFromDomain(string domain)
        {
            string commonNamesOfDomain = string.Empty;

            foreach (string domainCompartment in domain.Split('.'))
            {
                // The comma is added only after the first component, which avoids a leading
                // separator. An empty domain splits into one empty part and yields "DC=".
                if (commonNamesOfDomain != string.Empty)
                {
                    commonNamesOfDomain += ",";
                }
                commonNamesOfDomain += "DC=" + domainCompartment;
            }

            return commonNamesOfDomain;
        }

        /// <summary>
        /// Concats username with domain like required by ldap: "username@domain.org"
        /// </summary>
        private string CreateUserFullId(string userName, string domain)
        {
            return userName + "@" + domain;
        }

        private string CreateLdapPath(string domain, int port)
        {
            return string.Format("LDAP://{0}:{1}", domain, port);
        }

        private Task<bool> TestLdapConnectionAsync(string domain, int port, TimeSpan timeout)
        {
            //bind and disconnect immediately to test connection (inspired by https://stackoverflow.com/questions/32437218/c-sharp-ldap-authentication-credential-validation)
            try
            {
                LdapConnection connection = new LdapConnection(new LdapDirectoryIdentifier(domain + ":" + port.ToString()))
                {
                    // AutoBind false means nothing contacts the server until Bind is called. The
                    // anonymous bind proves reachability, not credentials, and Timeout bounds the
                    // request.
                    AuthType = AuthType.Anonymous,
                    AutoBind = false,
                    Timeout = timeout
                };

                connection.Bind();
                connection.Dispose();

                return Task.FromResult(true);
            }
            catch (LdapException)
            {
                // Only LdapException maps to false. Any other exception faults the task, and that
                // exception is rethrown where TestLdapConnectionSettingsAsync awaits it.
                return Task.FromResult(false);
            }
        }
    }
}
