
namespace IXSALIA.TMWeb.TMWebModel.Premium.Regulation
{
    /// <summary>
    /// Änderungsereignis für Regulierungen.
    /// </summary>
    public class PremiumRegulationChangedEvent : DtoChangedEvent<PremiumRegulationDto>
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="changedEvent">Änderung.</param>
        /// <param name="premiumRegulation">Regulierung.</param>
        public PremiumRegulationChangedEvent(ChangedEventType changedEvent, PremiumRegulationDto premiumRegulation)
            : base(changedEvent, premiumRegulation)
        {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="premiumRegulation">Regulierung.</param>
        /// <param name="oldPremiumRegulation">Alte Regulierung.</param>
        public PremiumRegulationChangedEvent(PremiumRegulationDto premiumRegulation, PremiumRegulationDto oldPremiumRegulation)
            : base(premiumRegulation, oldPremiumRegulation)
        {
        }
    }
}
