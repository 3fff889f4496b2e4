/*
 * Sorts SQL Server release values into compatibility classes with a plain switch. Older, 6.0
 * through 2008 and the Azure value are too old. 2008 R2 through 2019 are compatible, Newer is too
 * new, and Unknown stays unknown without a log entry.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.Utils.SqlServer.Compatibility
{
    public static class SqlServerVersionCompatibilityUtils
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(SqlServerVersionCompatibilityUtils));


        public static SqlServerVersionCompatibilityType GetCompatibilityType(SqlServerInstanceVersionType versionType)
        {
            switch (versionType)
            {
                case SqlServerInstanceVersionType.Unknown:
                    return SqlServerVersionCompatibilityType.Unknown;

                case SqlServerInstanceVersionType.Older:
                case SqlServerInstanceVersionType.v6_0:
                case SqlServerInstanceVersionType.v6_5:
                case SqlServerInstanceVersionType.v7_0:
                case SqlServerInstanceVersionType.v2000:
                case SqlServerInstanceVersionType.v2005:
                case SqlServerInstanceVersionType.v2008:
                case SqlServerInstanceVersionType.vAzure:
                    return SqlServerVersionCompatibilityType.TooOld;

                case SqlServerInstanceVersionType.v2008R2:
                case SqlServerInstanceVersionType.v2012:
                case SqlServerInstanceVersionType.v2014:
                case SqlServerInstanceVersionType.v2016:
                case SqlServerInstanceVersionType.v2017:
                case SqlServerInstanceVersionType.v2019:
                    return SqlServerVersionCompatibilityType.Compatible;

                case SqlServerInstanceVersionType.Newer:
                    return SqlServerVersionCompatibilityType.TooNew;

                // Reached only by values with no case above, such as a release added to the enum
                // or an integer cast to it. These are logged as errors and reported as Unknown, so
                // a new release needs a case here before it counts as compatible.
                default:
                    logger.Error("cannot get compatibility for SQL Server version " + versionType.GetNameOfValue());
                    return SqlServerVersionCompatibilityType.Unknown;
            }
        }
    }
}
