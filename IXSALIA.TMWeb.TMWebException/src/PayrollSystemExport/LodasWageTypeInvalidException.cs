/*
 * Holds only the LodasWageTypeInvalidException tag and the given message, so any detail has to be
 * in that message.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class LodasWageTypeInvalidException : TMWebBaseException
    {
        public LodasWageTypeInvalidException(string message)
            : base(ExceptionType.LodasWageTypeInvalidException, message)
        { }
    }
}
