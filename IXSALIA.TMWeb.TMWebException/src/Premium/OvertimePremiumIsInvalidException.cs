/*
 * Takes no arguments and forwards just the OvertimePremiumIsInvalidException tag, with no message
 * or details.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class OvertimePremiumIsInvalidException : TMWebBaseException
    {
        public OvertimePremiumIsInvalidException() : base(ExceptionType.OvertimePremiumIsInvalidException)
        { }
    }
}
