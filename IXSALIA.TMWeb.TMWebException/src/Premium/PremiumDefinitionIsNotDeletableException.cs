/*
 * Takes no arguments, so the PremiumDefinitionIsNotDeletableException tag is its only content and
 * no id is attached.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PremiumDefinitionIsNotDeletableException : TMWebBaseException
    {
        public PremiumDefinitionIsNotDeletableException() : base(ExceptionType.PremiumDefinitionIsNotDeletableException)
        { }
    }
}
