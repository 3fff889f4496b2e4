/*
 * Passes the caller's message through unchanged under the DeviantStaffNumberInvalidException tag
 * and adds no parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class DeviantStaffNumberInvalidException : TMWebBaseException
    {
        public DeviantStaffNumberInvalidException(string message) : base(ExceptionType.DeviantStaffNumberInvalidException, message)
        { }
    }
}
