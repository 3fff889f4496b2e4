/*
 * Takes no arguments and is tagged PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException;
 * it records no ids for the premium, definition or regulation.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException : TMWebBaseException
    {
        public PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException()
            : base(ExceptionType.PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException)
        { }
    }
}
