/*
 * Forwards just the PremiumInPremiumRegulationNotFoundException tag and keeps no premium or
 * regulation identifiers.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PremiumInPremiumRegulationNotFoundException : TMWebBaseException
    {
        public PremiumInPremiumRegulationNotFoundException()
            : base(ExceptionType.PremiumInPremiumRegulationNotFoundException)
        { }
    }
}
