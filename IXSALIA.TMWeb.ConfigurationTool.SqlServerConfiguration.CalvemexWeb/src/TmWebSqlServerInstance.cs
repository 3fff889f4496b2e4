/*
 * Reads and updates one named database on a SQL Server instance: it looks up the user flagged as
 * predefined, checks the migration history for one migration, and rewrites a Recovery key/value
 * table. Every statement is built with a USE prefix for the stored database name, logged, and then
 * run through a command from the inherited GenerateSqlCommand. Recovery entries are rebuilt by
 * clearing the table and then inserting a password row, a user-name row, or both.
 */
using IXSALIA.Utils.SqlServer;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.ConfigurationTool.SqlServerConfiguration.CalvemexWeb
{
    public class TmWebSqlServerInstance : SqlServerInstance
    {
        /// <summary>
        /// Values stored in the Recovery table's [Key] column to tell the password row from the
        /// user-name row.
        /// </summary>
        private const string passwordKey = "TmWebPwrd";
        private const string userNameKey = "TmWebUsrn";
        /// <summary>
        /// Fixed at construction and placed after USE in every statement, so each query runs
        /// against this database whatever the connection's current one is.
        /// </summary>
        private readonly string databaseName;
        /// <summary>
        /// MigrationId whose row in __MigrationHistory makes IsRecoveryAvailableAsync return true.
        /// </summary>
        private const string recoveryMigrationState = "201804181023276_V1_3";
        public TmWebSqlServerInstance(string sqlServerInstanceName, string databaseName) : base(sqlServerInstanceName)
        {
            this.databaseName = databaseName;
        }
        public async Task<bool> IsPredefinedAdministrativeUserExistingAsync()
        {
            CheckForOpenedConnection();
            CheckDeclarerName(databaseName);
            string sql = "USE " + databaseName + " SELECT Id FROM [User] WHERE IsPredefined = 1;";
            using (SqlCommand command = GenerateSqlCommand(sql, 15))
            {
                LogSqlWithParameters(command);
                // Returns true on the first row read, so one or many predefined users give the
                // same result.
                using (SqlDataReader reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync()) return true;
                }
            }
            return false;
        }
        public async Task<string> GetPredefinedAdministrativeUserNameAsync()
        {
            CheckForOpenedConnection();
            CheckDeclarerName(databaseName);
            string sql = "USE " + databaseName + " SELECT UserName FROM [User] WHERE IsPredefined = 1;";
            using (SqlCommand command = GenerateSqlCommand(sql, 15))
            {
                LogSqlWithParameters(command);
                // Only the first row's UserName is returned. With several predefined users, the
                // one returned depends on the row order SQL Server gives.
                using (SqlDataReader reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync()) return reader.GetString(0);
                }
            }
            // Null means no user is flagged as predefined.
            return null;
        }
        public async Task<bool> IsRecoveryAvailableAsync()
        {
            return await HasMigrationState(recoveryMigrationState);
        }
        private async Task<bool> HasMigrationState(string migrationState)
        {
            CheckDeclarerName(databaseName);
            string sql = "USE " + databaseName + " SELECT COUNT(1) FROM [__MigrationHistory] WHERE MigrationId = @migrationState";
            using (SqlCommand command = GenerateSqlCommand(sql, 15))
            {
                command.Parameters.AddWithValue("@migrationState", migrationState);
                LogSqlWithParameters(command);
                // The count is true only when it is exactly 1. For example, 0 or 2 matching rows
                // both give false.
                using (SqlDataReader reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync()) return reader.GetInt32(0) == 1;
                }
            }
            return false;
        }
        public async Task CreateRecoveryEntriesAsync(string predefinedAdministrativeUserPassword, string predefinedAdministrativeUserName = null)
        {
            CheckForOpenedConnection();
            CheckDeclarerName(databaseName);
            // Clearing first means the table holds only the entries from this call. Passing two
            // nulls leaves it empty.
            await DeleteAllRecoveryEntriesAsync();
            if (predefinedAdministrativeUserPassword != null)
                await WriteRecoveryEntryAsync(passwordKey, predefinedAdministrativeUserPassword);
            if (predefinedAdministrativeUserName != null)
                await WriteRecoveryEntryAsync(userNameKey, predefinedAdministrativeUserName);
        }
        private async Task WriteRecoveryEntryAsync(string key, string value)
        {
            // Inserts one row per call without checking for an existing key, so it relies on the
            // earlier delete to avoid duplicate keys.
            string sql = "USE " + databaseName + " INSERT INTO Recovery ([Key],[Value])VALUES (@key, @value)";
            using (SqlCommand command = GenerateSqlCommand(sql, 15))
            {
                command.Parameters.AddWithValue("@key", key);
                command.Parameters.AddWithValue("@value", value);
                LogSqlWithParameters(command);
                await command.ExecuteNonQueryAsync();
            }
        }
        private async Task DeleteAllRecoveryEntriesAsync()
        {
            string sql = "USE " + databaseName + " DELETE FROM Recovery";
            using (SqlCommand command = GenerateSqlCommand(sql, 15))
            {
                LogSqlWithParameters(command);
                await command.ExecuteNonQueryAsync();
            }
        }
    }
}
