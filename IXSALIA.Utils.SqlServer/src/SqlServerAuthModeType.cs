/*
 * Two authentication modes of a SQL Server instance, numbered from 1.
 */
namespace IXSALIA.Utils.SqlServer
{
    public enum SqlServerAuthModeType
    {
        WindowsAuthentification = 1,
        MixedMode = 2
    }
}
