/*
 * Takes no arguments, so only the HolidayPremiumIsInvalidException tag reaches the base.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class HolidayPremiumIsInvalidException : TMWebBaseException
    {
        public HolidayPremiumIsInvalidException() : base(ExceptionType.HolidayPremiumIsInvalidException)
        { }
    }
}
