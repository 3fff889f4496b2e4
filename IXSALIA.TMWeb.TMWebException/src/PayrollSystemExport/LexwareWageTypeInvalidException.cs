/*
 * Pairs the LexwareWageTypeInvalidException tag with whatever message the caller passes and stores
 * nothing else.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class LexwareWageTypeInvalidException : TMWebBaseException
    {
        public LexwareWageTypeInvalidException(string message)
            : base(ExceptionType.LexwareWageTypeInvalidException, message)
        { }
    }
}
