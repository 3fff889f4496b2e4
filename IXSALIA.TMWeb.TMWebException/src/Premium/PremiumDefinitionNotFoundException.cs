/*
 * Takes no id, so only the PremiumDefinitionNotFoundException tag identifies this failure.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PremiumDefinitionNotFoundException : TMWebBaseException
    {
        public PremiumDefinitionNotFoundException()
            : base(ExceptionType.PremiumDefinitionNotFoundException)
        { }
    }
}
