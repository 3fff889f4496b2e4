/*
 * Carries only the Plus7PremiumLimitExceededException tag and records neither the limit nor any
 * count.
 */
namespace IXSALIA.TMWeb.TMWebException.Plus7Premium
{
    public class Plus7PremiumLimitExceededException : TMWebBaseException
    {
        public Plus7PremiumLimitExceededException()
            : base(ExceptionType.Plus7PremiumLimitExceededException)
        { }
    }
}
