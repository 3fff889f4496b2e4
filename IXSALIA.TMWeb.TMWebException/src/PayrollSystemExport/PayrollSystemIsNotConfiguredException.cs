/*
 * Takes no arguments, so its whole meaning lies in the PayrollSystemIsNotConfiguredException tag
 * passed to the base.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class PayrollSystemIsNotConfiguredException : TMWebBaseException
    {
        public PayrollSystemIsNotConfiguredException()
            : base(ExceptionType.PayrollSystemIsNotConfiguredException)
        { }
    }
}
