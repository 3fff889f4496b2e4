/*
 * Tests whether a SQL Server connection string can open a connection and maps the outcome to an
 * AccessDatabaseTestResultType. ExecuteAccessDatabaseTestAsync shortens the timeout and tries an
 * asynchronous open. On a SqlException it logs the exception and each error's number and class,
 * then has GetAccessDatabaseTestResultTypeBySqlException classify it.
 */
using IXSALIA.Library.Utils.Logging;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace IXSALIA.Utils.SqlServer
{
    public class SqlConnectionTester
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SqlConnectionTester>();

        private const int timeoutInSecondsForAccessDatabaseTest = 5;

        public SqlConnectionTester()
        {
        }

        public async Task<AccessDatabaseTestResultType> ExecuteAccessDatabaseTestAsync(string connectionString)
        {
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            // Overrides any ConnectTimeout in the caller's string, so every test gives up after 5
            // seconds.
            connectionStringBuilder.ConnectTimeout = timeoutInSecondsForAccessDatabaseTest;

            using (SqlConnection connection = new SqlConnection(connectionStringBuilder.ConnectionString))
            {
                // Only SqlException is caught; any other failure from the open propagates to the
                // caller. On success the using block disposes the connection at once.
                try
                {
                    await connection.OpenAsync();
                }
                catch (SqlException ex)
                {
                    logger.Info("exception during opening connection of access database test", ex);

                    foreach (SqlError error in ex.Errors)
                    {
                        logger.Info(string.Format("sql error of previous {0}: Number: {1}, Class: {2}", nameof(SqlException), error.Number, error.Class));
                    }

                    return GetAccessDatabaseTestResultTypeBySqlException(ex);
                }
            }

            return AccessDatabaseTestResultType.Successful;
        }

        private AccessDatabaseTestResultType GetAccessDatabaseTestResultTypeBySqlException(SqlException ex)
        {
            // Checked before the switch, so a class 20 error with number -1 counts as Timeout. Any
            // number other than 4060 or 18456 falls to UnknownError.
            if (ex.Class == 20 && ex.Number == -1)
            {
                return AccessDatabaseTestResultType.Timeout;
            }

            switch (ex.Number)
            {
                case 4060:
                    return AccessDatabaseTestResultType.UserCannotAccessDatabase;

                case 18456:
                    return AccessDatabaseTestResultType.AuthenticationOfUserFailed;

                default:
                    return AccessDatabaseTestResultType.UnknownError;
            }
        }
    }
}
