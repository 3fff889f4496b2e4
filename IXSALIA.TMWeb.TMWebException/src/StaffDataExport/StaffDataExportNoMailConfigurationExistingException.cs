/*
 * Reports that staff data export has no mail configuration. Only the exception type is passed,
 * with no message.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffDataExport
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffDataExportNoMailConfigurationExistingException : TMWebBaseException
    {
        public StaffDataExportNoMailConfigurationExistingException () : base (ExceptionType.StaffDataExport_NoMailConfigurationExisting) { }
    }
}
