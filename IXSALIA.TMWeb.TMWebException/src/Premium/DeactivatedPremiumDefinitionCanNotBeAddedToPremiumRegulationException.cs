/*
 * Takes no arguments and is tagged
 * DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException; it names neither the
 * definition nor the regulation involved.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException : TMWebBaseException
    {
        public DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException()
            : base(ExceptionType.DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException)
        { }
    }
}
