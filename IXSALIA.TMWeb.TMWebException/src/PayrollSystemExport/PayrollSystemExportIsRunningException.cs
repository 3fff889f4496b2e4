/*
 * Takes no arguments and hands only the PayrollSystemExportIsRunningException tag to the base.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class PayrollSystemExportIsRunningException : TMWebBaseException
    {
        public PayrollSystemExportIsRunningException()
            : base(ExceptionType.PayrollSystemExportIsRunningException)
        { }
    }
}
