/*
 * Reports an invalid user-right annotation; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Authorization
{
    public class UserRightAnnotationIsInvalidException : TMWebBaseException
    {
        public UserRightAnnotationIsInvalidException()
            : base(ExceptionType.UserRightAnnotationIsInvalid)
        {
        }
    }
}
