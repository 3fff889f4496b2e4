namespace IXSALIA.TMWeb.TMWebModel.Premium.Regulation
{
    /// <summary>
    /// Where the premium regulation of a contract comes from; PremiumRegulationId names it when the contract
    /// brings its own regulation.
    /// </summary>
    public class PremiumRegulationSettingsDto
    {
        public PremiumRegulationSourceType SourceType { get; set; }

        public long? PremiumRegulationId { get; set; }
    }
}
