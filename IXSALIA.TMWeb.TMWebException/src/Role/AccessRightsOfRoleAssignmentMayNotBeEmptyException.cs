/*
 * Takes no arguments and passes only the AccessRightsOfRoleAssignmentMayNotBeEmptyException tag to
 * the base constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class AccessRightsOfRoleAssignmentMayNotBeEmptyException : TMWebBaseException
    {
        public AccessRightsOfRoleAssignmentMayNotBeEmptyException()
            : base(ExceptionType.AccessRightsOfRoleAssignmentMayNotBeEmptyException)
        { }
    }
}
