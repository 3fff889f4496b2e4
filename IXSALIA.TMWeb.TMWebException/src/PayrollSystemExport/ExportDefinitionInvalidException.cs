/*
 * Carries only a caller-written message and the ExportDefinitionInvalidException tag, so the
 * caller has to describe the defect.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class ExportDefinitionInvalidException : TMWebBaseException
    {
        public ExportDefinitionInvalidException(string message)
            : base(ExceptionType.ExportDefinitionInvalidException, message)
        { }
    }
}
