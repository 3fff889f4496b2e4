/*
 * Carries only the PeriodDependentPremiumIsInvalidException tag and does not record which rule
 * failed.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PeriodDependentPremiumIsInvalidException : TMWebBaseException
    {
        public PeriodDependentPremiumIsInvalidException() : base(ExceptionType.PeriodDependentPremiumIsInvalidException)
        { }
    }
}
