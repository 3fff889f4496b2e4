/*
 * Reports invalid staff data export parameters. The caller's message is passed unchanged to the
 * base class with its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffDataExport
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffDataExportInvalidParametersException : TMWebBaseException
    {
        public StaffDataExportInvalidParametersException(string message) : base(ExceptionType.StaffDataExport_InvalidParametersException, message) { }
        
    }
}
