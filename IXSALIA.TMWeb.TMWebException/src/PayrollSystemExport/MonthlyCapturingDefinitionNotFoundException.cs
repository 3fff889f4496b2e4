/*
 * Takes no arguments, so the MonthlyCapturingDefinitionNotFoundException tag is passed on with no
 * id or message.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class MonthlyCapturingDefinitionNotFoundException : TMWebBaseException
    {
        public MonthlyCapturingDefinitionNotFoundException()
            : base(ExceptionType.MonthlyCapturingDefinitionNotFoundException)
        { }
    }
}
