/*
 * Reports an invalid configuration for a staff info document in staff data export. The caller
 * supplies the whole message.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffDataExport
{
    using ExceptionType = TMWebException.ExceptionType;

    public class InvalidConfigurationForStaffInfoDocumentException : TMWebBaseException
    {
        public InvalidConfigurationForStaffInfoDocumentException(string message) : base(ExceptionType.StaffDataExport_InvalidConfigurationForStaffInfoDocument, message) { }
    }
}
