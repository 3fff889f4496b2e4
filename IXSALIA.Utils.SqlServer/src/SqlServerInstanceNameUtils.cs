/*
 * Detects and strips the .\ prefix that marks a local SQL Server instance name, the same form
 * SqlServerInformation builds for named instances.
 */
using IXSALIA.Library.Utils.Common;
using System;

namespace IXSALIA.Utils.SqlServer
{
    public static class SqlServerInstanceNameUtils
    {
        private const string localSqlServerInstanceNamePrefix = @".\";

        public static bool IsNameOfLocalSqlServerInstance(string sqlServerInstanceName)
        {
            CheckUtils.EnsureNotNull(sqlServerInstanceName);
            return sqlServerInstanceName.StartsWith(localSqlServerInstanceNamePrefix);
        }

        public static string RemovePrefixForLocalInstance(string sqlServerInstanceName)
        {
            CheckUtils.EnsureNotNull(sqlServerInstanceName);

            if (!IsNameOfLocalSqlServerInstance(sqlServerInstanceName))
            {
                return sqlServerInstanceName;
            }

            // The prefix is two characters, so .\SQLEXPRESS becomes SQLEXPRESS, while a name
            // without it, such as server1, comes back unchanged.
            return sqlServerInstanceName.Substring(2);
        }

        public static string GetInitialCatalogWithoutServerPrefix(string initialCatalog)
        {
            // Null is rejected here with ArgumentNullException before delegating, whereas the
            // other methods use CheckUtils.EnsureNotNull.
            if (initialCatalog == null)
            {
                throw new ArgumentNullException(nameof(initialCatalog));
            }

            return RemovePrefixForLocalInstance(initialCatalog);
        }
    }
}
