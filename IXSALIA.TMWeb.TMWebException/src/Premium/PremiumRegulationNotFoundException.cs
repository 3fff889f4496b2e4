/*
 * Takes no arguments and passes on only the PremiumRegulationNotFoundException tag.
 */
namespace IXSALIA.TMWeb.TMWebException.Premium
{
    public class PremiumRegulationNotFoundException : TMWebBaseException
    {
        public PremiumRegulationNotFoundException()
            : base(ExceptionType.PremiumRegulationNotFoundException)
        { }
    }
}
