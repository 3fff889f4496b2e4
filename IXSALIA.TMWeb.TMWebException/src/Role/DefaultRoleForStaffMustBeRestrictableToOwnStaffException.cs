/*
 * Takes no arguments, so the DefaultRoleForStaffMustBeRestrictableToOwnStaffException tag alone
 * describes the broken rule.
 */
namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class DefaultRoleForStaffMustBeRestrictableToOwnStaffException : TMWebBaseException
    {
        public DefaultRoleForStaffMustBeRestrictableToOwnStaffException()
            : base(ExceptionType.DefaultRoleForStaffMustBeRestrictableToOwnStaffException)
        { }
    }
}
