/*
 * Models one SQL Server instance, identified by a name such as "HOST", ".\SQLEXPRESS" or
 * "(local)\MSSQLSERVER". The constructor parses the name into two forms: one for SqlClient
 * connection strings and, for local instances only, one for registry lookups. Registry-backed
 * queries (installation, auth mode, version) require a local instance. Query and DDL methods
 * require ConnectAsync to have opened the single shared connection first. Identifiers spliced into
 * SQL text are validated by regex first; values are passed as parameters where the statement
 * allows it.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace IXSALIA.Utils.SqlServer
{
    public class SqlServerInstance : IDisposable
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SqlServerInstance>();

        public const string NameOfDefaultInstance = "MSSQLSERVER";
        private const char namedInstanceDelimiter = '\\';
        private const int timeoutInSeconds = 15;
        /// <summary>
        /// The split yields exactly two aliases, "." and "(local)". Only these count as local in
        /// the host part of a named instance, so "MYPC\SQLEXPRESS" is treated as remote even on
        /// MYPC.
        /// </summary>
        private static readonly IEnumerable<string> localHostAliases = ".|(local)".Split('|');

        /// <summary>
        /// Stays null for remote instances. Registry access is guarded by
        /// CheckForLocalSqlServerInstance, so a null value is never passed from here.
        /// </summary>
        private readonly string sqlServerInstanceNameForRegistry;
        private SqlConnection connection;

        /// <summary>
        /// The order matters: IsLocalInstance and the registry name must be set before
        /// ReadInstanceId runs, because that method checks locality and reads the registry under
        /// that name. Traced examples: ".\MSSQLSERVER" gives default and local, registry name
        /// "MSSQLSERVER", and connection name Environment.MachineName. ".\SQLEXPRESS" gives named
        /// and local, with both names ".\SQLEXPRESS". "SRV" on another machine gives default and
        /// remote, with no registry name and connection name "SRV".
        /// </summary>
        public SqlServerInstance(string sqlServerInstanceName)
        {
            IsDefaultInstance = IsDefaultInstanceFromSqlServerInstanceName(sqlServerInstanceName);
            IsLocalInstance = IsLocalInstanceFromSqlServerInstanceName(sqlServerInstanceName);
            if (IsDefaultInstance)
            {
                if (IsLocalInstance)
                {
                    sqlServerInstanceNameForRegistry = NameOfDefaultInstance;
                }
                SqlServerInstanceNameForSqlConnection = GetSqlServerInstanceNameForSqlConnectionFromDefaultInstanceString(sqlServerInstanceName);
            }
            else
            {
                if (IsLocalInstance)
                {
                    sqlServerInstanceNameForRegistry = sqlServerInstanceName;
                }
                SqlServerInstanceNameForSqlConnection = sqlServerInstanceName;
            }
            if (IsLocalInstance)
            {
                InstanceId = ReadInstanceId();
            }
        }

        /// <summary>
        /// Null for remote instances, since it is read from the registry only when IsLocalInstance
        /// is true.
        /// </summary>
        public string InstanceId { get; }

        public string SqlServerInstanceNameForSqlConnection { get; }

        public bool IsDefaultInstance { get; }

        /// <summary>
        /// Returns true if the SQL Server instance is on the local machine.
        /// </summary>
        /// <returns>Bool indicating whether the SQL Server instance is on the local machine.</returns>
        public bool IsLocalInstance { get; }


        /// <summary>
        /// Throws InvalidOperationException for remote instances rather than returning false.
        /// </summary>
        public bool IsLocalSqlServerAvailable()
        {
            CheckForLocalSqlServerInstance();

            return SqlServerRegistryUtils.SQLExpressServerIsInstalled(sqlServerInstanceNameForRegistry);
        }

        /// <summary>
        /// Any registry answer other than "also SQL Server auth" maps to WindowsAuthentification.
        /// </summary>
        public SqlServerAuthModeType GetAuthModeOfLocalSqlServer()
        {
            CheckForLocalSqlServerInstance();

            var isSQLModeAllowed = SqlServerRegistryUtils.SQLAuthentificationIsSetToAlsoSqlServerAuth(sqlServerInstanceNameForRegistry);
            if (isSQLModeAllowed)
                return SqlServerAuthModeType.MixedMode;

            return SqlServerAuthModeType.WindowsAuthentification;
        }

        public void ActivateMixedModeOfLocalSqlServer()
        {
            CheckForLocalSqlServerInstance();

            SqlServerRegistryUtils.ChangeAuthentificationToAlsoSQLServerAuth(sqlServerInstanceNameForRegistry);
        }

        /// <summary>
        /// A failed version lookup is logged and downgraded to Version Unknown instead of throwing.
        /// Compatibility is still computed from that Unknown value. The version is looked up by
        /// InstanceId, but the Id returned in the DTO is the registry name, not InstanceId.
        /// </summary>
        public SqlServerInstanceDto GetSqlServerInstanceInformation()
        {
            CheckForLocalSqlServerInstance();

            string sqlServerVersion = null;
            try
            {
                sqlServerVersion = SqlServerRegistryUtils.GetSqlServerVersion(InstanceId);
            }
            catch (Exception ex)
            {
                logger.Error("could not get version string for SQL Server instance id " + sqlServerInstanceNameForRegistry, ex);
            }


            Version.SqlServerInstanceVersionType sqlServerInstanceVersionType;
            if (sqlServerVersion != null)
            {
                sqlServerInstanceVersionType = Version.SqlServerInstanceVersionUtils.GetSqlServerVersionTypeFromVersionString(sqlServerVersion);
            }
            else
            {
                sqlServerInstanceVersionType = Version.SqlServerInstanceVersionType.Unknown;
            }


            var sqlServerInstanceCompatibilityType = Compatibility.SqlServerVersionCompatibilityUtils.GetCompatibilityType(sqlServerInstanceVersionType);

            return new SqlServerInstanceDto()
            {
                Id = sqlServerInstanceNameForRegistry,
                Version = sqlServerInstanceVersionType,
                Compatibility = sqlServerInstanceCompatibilityType
            };
        }

        private string ReadInstanceId()
        {
            CheckForLocalSqlServerInstance();

            var instanceId = SqlServerRegistryUtils.GetInstanceName(sqlServerInstanceNameForRegistry);
            return instanceId;
        }

        private void CheckForLocalSqlServerInstance()
        {
            if (!IsLocalInstance)
                throw new InvalidOperationException("SQL Server instance " + SqlServerInstanceNameForSqlConnection + " is not local");
        }

        /// <summary>
        /// Uses Windows integrated security with a 15 second connect timeout. IsConnected is set
        /// only after OpenAsync succeeds, so a failed open leaves the object not connected and
        /// ConnectAsync may be called again.
        /// </summary>
        public async Task ConnectAsync()
        {
            if (IsConnected)
                throw new ArgumentException("cannot connect if already connected");

            var sqlConnectionStringBuilder = new SqlConnectionStringBuilder()
            {
                DataSource = SqlServerInstanceNameForSqlConnection,
                IntegratedSecurity = true,
                ConnectTimeout = timeoutInSeconds
            };
            connection = new SqlConnection(sqlConnectionStringBuilder.ConnectionString);

            logger.Debug("connect to sql server (connection string: " + connection.ConnectionString + ")");
            await connection.OpenAsync();
            IsConnected = true;
        }

        public bool IsConnected { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The connection is disposed only if it was opened successfully. IsConnected is not reset
        /// afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && IsConnected)
            {
                connection?.Dispose();
            }
        }

        /// <summary>
        /// The name is sent as a parameter. Any returned row marks the database as existing, and an
        /// empty result leaves the answer false.
        /// </summary>
        public async Task<bool> IsDatabaseExistingAsync(string databaseName)
        {
            CheckUtils.EnsureNotNull(databaseName);

            CheckForOpenedConnection();

            const string sql = "SELECT name FROM master.dbo.sysdatabases WHERE name = @databaseName;";
            var isDatabaseAvailable = false;
            using (var command = GenerateSqlCommand(sql, timeoutInSeconds))
            {
                command.Parameters.AddWithValue("@databaseName", databaseName);
                LogSqlWithParameters(command);
                using (var reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        isDatabaseAvailable = true;
                    }
                }
            }
            logger.Debug(string.Format("database \"{0}\" is available on sql server \"{1}\": {2}", databaseName, SqlServerInstanceNameForSqlConnection, isDatabaseAvailable));
            return isDatabaseAvailable;
        }

        /// <summary>
        /// TYPE = 'S' limits the match to SQL Server logins, so a Windows login with the same name
        /// yields false. A null loginName is not checked here before it goes into the parameter.
        /// </summary>
        public async Task<bool> IsLoginExistingAsync(string loginName)
        {
            CheckForOpenedConnection();

            const string sql = "SELECT name FROM sys.server_principals WHERE TYPE = 'S' and name = @loginName";
            var isLoginAvailable = false;
            using (var command = GenerateSqlCommand(sql, timeoutInSeconds))
            {
                command.Parameters.AddWithValue("@loginName", loginName);
                LogSqlWithParameters(command);
                using (var reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        isLoginAvailable = true;
                    }
                }
            }
            logger.Debug(string.Format("login \"{0}\" is available on sql server \"{1}\": {2}", loginName, SqlServerInstanceNameForSqlConnection, isLoginAvailable));
            return isLoginAvailable;
        }

        /// <summary>
        /// CREATE LOGIN cannot take the name or password as parameters, so both are concatenated
        /// into the text. They are checked first instead: the name must match the identifier
        /// pattern, and the password must contain no single quote. An empty password passes the
        /// check.
        /// </summary>
        public async Task CreateLoginAsync(string loginName, string password)
        {
            CheckForOpenedConnection();

            CheckDeclarerName(loginName);

            CheckInjectedString(password);

            string sql = "CREATE LOGIN " + loginName + " WITH PASSWORD = '" + password + "', CHECK_POLICY= OFF;";
            using (var command = GenerateSqlCommand(sql, timeoutInSeconds))
            {
                // Logged by hand rather than through LogSqlWithParameters, because that method
                // would write the full command text including the password; here it is masked as
                // ***.
                logger.Debug("SQL: \"CREATE LOGIN " + loginName + " WITH PASSWORD = '***', CHECK_POLICY= OFF;\", Parameters: []");
                await command.ExecuteNonQueryAsync();
            }
            logger.Debug("created login \"" + loginName + "\"");
        }

        /// <summary>
        /// With a null or empty owner, the database keeps the server's default owner and no ALTER
        /// AUTHORIZATION is run.
        /// </summary>
        public async Task CreateDatabaseAsync(string databaseName, string owner = null)
        {
            CheckUtils.EnsureNotNull(databaseName);

            CheckForOpenedConnection();

            var isExplicitOwnerSet = !string.IsNullOrEmpty(owner);

            CheckDeclarerName(databaseName);
            if (isExplicitOwnerSet)
            {
                CheckDeclarerName(owner);
            }

            string sql = "CREATE DATABASE " + databaseName;
            string dropDatabaseSql = "DROP DATABASE " + databaseName;
            // Built even when owner is null, producing text ending in "TO ". It is executed only
            // when isExplicitOwnerSet is true.
            string changeOwnerOfDatabaseSql = "ALTER AUTHORIZATION ON DATABASE::" + databaseName + " TO " + owner;
            using (var command = GenerateSqlCommand(sql, timeoutInSeconds))
            {
                LogSqlWithParameters(command);
                await command.ExecuteNonQueryAsync();
            }
            logger.Debug("created database \"" + databaseName + "\"");

            if (isExplicitOwnerSet)
            {
                try
                {
                    using (var command = GenerateSqlCommand(changeOwnerOfDatabaseSql, timeoutInSeconds))
                    {
                        LogSqlWithParameters(command);
                        await command.ExecuteNonQueryAsync();
                    }
                    logger.Debug("changed owner of database \"" + databaseName + "\" to " + owner);
                }
                catch (Exception ex)
                {
                    logger.Debug("cannot change owner of database \"" + databaseName + "\" to " + owner, ex);

                    try
                    {
                        using (var command = GenerateSqlCommand(dropDatabaseSql, timeoutInSeconds))
                        {
                            LogSqlWithParameters(command);
                            await command.ExecuteNonQueryAsync();
                        }
                    }
                    catch (Exception ex2)
                    {
                        logger.Debug("cannot drop database \"" + databaseName + "\" after failed db drop", ex2);
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// The database name is spliced into a USE statement and so must pass CheckDeclarerName;
        /// the user name is sent as a parameter. USE changes the database context of the shared
        /// connection, so later commands on this instance run in that database.
        /// </summary>
        public async Task<bool> IsUserOwnerOfDatabaseAsync(string databaseName, string databaseUser)
        {
            CheckForOpenedConnection();

            CheckDeclarerName(databaseName);

            string sql = @"USE " + databaseName + @" SELECT IS_ROLEMEMBER('db_owner', (SELECT name FROM sys.database_principals WHERE sid = (SELECT sid FROM master.sys.server_principals WHERE name = @databaseUser)));";
            var isUserOwnerOfDatabase = false;
            using (var command = GenerateSqlCommand(sql, timeoutInSeconds))
            {
                command.Parameters.AddWithValue("@databaseUser", databaseUser);
                LogSqlWithParameters(command);
                // IS_ROLEMEMBER returns 1 for a member and 0 for a non-member. It returns NULL,
                // which arrives as DBNull and not int, when the inner lookups find no principal.
                // Only the int 1 yields true.
                var result = await command.ExecuteScalarAsync();
                if (result is int)
                {
                    var integerResult = (int)result;
                    if (integerResult == 1)
                    {
                        isUserOwnerOfDatabase = true;
                    }
                }
            }
            logger.Info(string.Format("database user {0} is owner of database {1}: {2}", databaseUser, databaseName, isUserOwnerOfDatabase));
            return isUserOwnerOfDatabase;
        }

        /// <summary>
        /// The parameter shadows the class constant of the same name, so callers may override the
        /// 15 second default per command. The command is bound to the shared connection and must be
        /// disposed by the caller.
        /// </summary>
        public SqlCommand GenerateSqlCommand(string sql, int timeoutInSeconds = timeoutInSeconds)
        {
            CheckForOpenedConnection();

            var sqlCommand = new SqlCommand(sql, connection)
            {
                CommandTimeout = timeoutInSeconds
            };

            return sqlCommand;
        }

        /// <summary>
        /// Allows 1 to 100 ASCII letters, digits or underscores. For example, "App_DB1" passes,
        /// while "my-db" or a name with a space throws. A null name makes Regex.IsMatch throw
        /// ArgumentNullException.
        /// </summary>
        protected static void CheckDeclarerName(string declarerName)
        {
            const string pattern = "^[A-Za-z0-9_]{1,100}$";
            if (!Regex.IsMatch(declarerName, pattern))
            {
                throw new InvalidOperationException("declarer name \"" + declarerName + "\" is invalid");
            }
        }

        /// <summary>
        /// With the quote inserted, the pattern is ^[^']*$, so the check rejects any string
        /// containing a single quote and accepts the empty string.
        /// </summary>
        protected static void CheckInjectedString(string str)
        {
            const string notAllowedChars = @"'";
            var pattern = @"^[^" + notAllowedChars + "]*$";
            if (!Regex.IsMatch(str, pattern))
            {
                throw new InvalidOperationException("injected string is invalid (\"" + str + "\")");
            }
        }

        protected static void LogSqlWithParameters(SqlCommand sqlCommand)
        {
            CheckUtils.EnsureNotNull(sqlCommand);

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("SQL: \"" + sqlCommand.CommandText + "\", Parameters: [");
            for (var i = 0; i < sqlCommand.Parameters.Count; i++)
            {
                var sqlParameter = sqlCommand.Parameters[i];
                stringBuilder.Append($"{sqlParameter.ParameterName} = {sqlParameter.Value}");
                if (i != sqlCommand.Parameters.Count - 1)
                {
                    stringBuilder.Append(", ");
                }
            }
            stringBuilder.Append(']');
            logger.Debug(stringBuilder.ToString());
        }

        protected void CheckForOpenedConnection()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("only available if connected to sql server");
            }
        }

        /// <summary>
        /// A name without a backslash is a bare host name and so denotes the default instance, for
        /// example "SRV" but not "SRV\SQLEXPRESS".
        /// </summary>
        public static bool IsHostNameSqlServerInstanceName(string sqlServerInstanceName)
        {
            CheckUtils.EnsureNotNull(sqlServerInstanceName);

            var isHostName = !sqlServerInstanceName.Contains(namedInstanceDelimiter);
            return isHostName;
        }

        /// <summary>
        /// Default if there is no backslash, or if the text contains "\MSSQLSERVER" anywhere. So
        /// "SRV" and ".\MSSQLSERVER" are default, while ".\SQLEXPRESS" is not.
        /// </summary>
        public static bool IsDefaultInstanceFromSqlServerInstanceName(string sqlServerInstanceName)
        {
            CheckUtils.EnsureNotNull(sqlServerInstanceName);

            var isHostName = IsHostNameSqlServerInstanceName(sqlServerInstanceName);
            var containsNameOfDefaultInstance = sqlServerInstanceName.Contains($"{namedInstanceDelimiter}{NameOfDefaultInstance}");
            var isDefaultInstance = isHostName || containsNameOfDefaultInstance;
            return isDefaultInstance;
        }

        /// <summary>
        /// Bare host names are local only on an exact, case-sensitive match with
        /// Environment.MachineName. Named instances are local only when the host part is "." or
        /// "(local)".
        /// </summary>
        public static bool IsLocalInstanceFromSqlServerInstanceName(string sqlServerInstanceName)
        {
            CheckUtils.EnsureNotNull(sqlServerInstanceName);

            var isHostName = IsHostNameSqlServerInstanceName(sqlServerInstanceName);
            if (isHostName)
            {
                var isLocalMachineName = Environment.MachineName == sqlServerInstanceName;
                return isLocalMachineName;
            }

            var firstPartOfSqlServerInstanceName = sqlServerInstanceName.Split(namedInstanceDelimiter).FirstOrDefault();
            if (firstPartOfSqlServerInstanceName == null)
            {
                throw new ArgumentException(nameof(sqlServerInstanceName));
            }

            var isLocalInstance = localHostAliases.Contains(firstPartOfSqlServerInstanceName);
            return isLocalInstance;
        }

        /// <summary>
        /// Reduces a default-instance name to what SqlClient accepts as a data source. The instance
        /// suffix is dropped, and a local alias is replaced by the machine name. For example,
        /// "(local)\MSSQLSERVER" becomes Environment.MachineName and "SRV\MSSQLSERVER" becomes
        /// "SRV".
        /// </summary>
        public static string GetSqlServerInstanceNameForSqlConnectionFromDefaultInstanceString(string sqlServerInstanceName)
        {
            CheckUtils.EnsureNotNull(sqlServerInstanceName);

            var partsOfSqlServerInstanceName = sqlServerInstanceName.Split(namedInstanceDelimiter);
            var firstPartOfSqlServerInstanceName = partsOfSqlServerInstanceName.FirstOrDefault();
            if (firstPartOfSqlServerInstanceName == null)
            {
                return sqlServerInstanceName;
            }

            var isLocalInstance = localHostAliases.Contains(firstPartOfSqlServerInstanceName);
            if (isLocalInstance)
            {
                return Environment.MachineName;
            }

            return firstPartOfSqlServerInstanceName;
        }
    }
}
