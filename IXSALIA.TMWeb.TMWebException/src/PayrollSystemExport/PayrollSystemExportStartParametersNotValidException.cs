/*
 * Carries the caller's message under the PayrollSystemExportStartParametersNotValidException tag
 * and stores no parameter values of its own.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class PayrollSystemExportStartParametersNotValidException : TMWebBaseException
    {
        public PayrollSystemExportStartParametersNotValidException(string message)
            : base(ExceptionType.PayrollSystemExportStartParametersNotValidException, message)
        { }
    }
}
