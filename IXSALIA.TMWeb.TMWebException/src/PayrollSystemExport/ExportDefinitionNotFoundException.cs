/*
 * Takes no arguments, so the ExportDefinitionNotFoundException tag is the only information it
 * carries.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class ExportDefinitionNotFoundException : TMWebBaseException
    {
        public ExportDefinitionNotFoundException()
            : base(ExceptionType.ExportDefinitionNotFoundException)
        { }
    }
}
