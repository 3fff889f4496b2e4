/*
 * Result of judging a SQL Server release: unknown, compatible, too old or too new.
 */
namespace IXSALIA.Utils.SqlServer.Compatibility
{
    public enum SqlServerVersionCompatibilityType
    {
        Unknown = 1,
        Compatible = 2,
        TooOld = 3,
        TooNew = 4
    }
}
