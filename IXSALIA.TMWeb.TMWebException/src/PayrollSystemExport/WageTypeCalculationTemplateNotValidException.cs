/*
 * Forwards a caller-supplied message tagged WageTypeCalculationTemplateNotValidException and
 * provides no structured error parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class WageTypeCalculationTemplateNotValidException : TMWebBaseException
    {
        public WageTypeCalculationTemplateNotValidException(string message)
            : base(ExceptionType.WageTypeCalculationTemplateNotValidException, message)
        { }
    }
}
