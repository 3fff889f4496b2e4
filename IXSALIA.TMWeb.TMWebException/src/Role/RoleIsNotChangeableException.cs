/*
 * Takes no arguments and passes only the RoleIsNotChangeableException tag to the base.
 */
namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class RoleIsNotChangeableException : TMWebBaseException
    {
        public RoleIsNotChangeableException()
            : base(ExceptionType.RoleIsNotChangeableException)
        { }
    }
}
