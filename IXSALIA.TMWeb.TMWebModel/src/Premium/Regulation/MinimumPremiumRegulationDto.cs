namespace IXSALIA.TMWeb.TMWebModel.Premium.Regulation
{
    /// <summary>
    /// Basic information of a premium regulation, without its premiums. The number is unique.
    /// </summary>
    public class MinimumPremiumRegulationDto
    {
        public long Id { get; set; }

        public long Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
