/*
 * Carries only the PremiumTypeDoesNotMatchWithPremiumDefinitionException tag and neither stores
 * nor reports the mismatching types.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PremiumTypeDoesNotMatchWithPremiumDefinitionException : TMWebBaseException
    {
        public PremiumTypeDoesNotMatchWithPremiumDefinitionException()
            : base(ExceptionType.PremiumTypeDoesNotMatchWithPremiumDefinitionException)
        { }
    }
}
