/*
 * Takes no arguments and hands only the AccessToStaffResourceGrantedTypeIsNotUsableException tag
 * to the base constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Role
{
    public class AccessToStaffResourceGrantedTypeIsNotUsableException : TMWebBaseException
    {
        public AccessToStaffResourceGrantedTypeIsNotUsableException()
            : base(ExceptionType.AccessToStaffResourceGrantedTypeIsNotUsableException)
        { }
    }
}
