/*
 * Takes no arguments and passes the NonUsableAccessResourceRightIsUsedInRoleAssignmentException
 * tag, not one named after this class.
 */
namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class UsableAccessResourceRightTypesOfRoleAreConflictingWithRoleUserAssignmentsException : TMWebBaseException
    {
        public UsableAccessResourceRightTypesOfRoleAreConflictingWithRoleUserAssignmentsException()
            : base(ExceptionType.NonUsableAccessResourceRightIsUsedInRoleAssignmentException)
        { }
    }
}
