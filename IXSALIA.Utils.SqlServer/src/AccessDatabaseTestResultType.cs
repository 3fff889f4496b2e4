/*
 * Outcomes of testing database access for a user; UnknownError stands apart at 1000.
 */
namespace IXSALIA.Utils.SqlServer
{
    public enum AccessDatabaseTestResultType
    {
        Successful = 1,
        AuthenticationOfUserFailed = 2,
        Timeout = 3,
        UserCannotAccessDatabase = 4,
        UnknownError = 1000
    }
}
