namespace IXSALIA.TMWeb.TMWebModel.Premium.Definition
{
    /// <summary>
    /// Reduced view of a premium definition.
    /// </summary>
    public class MinimumPremiumDefinitionDto
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public PremiumType PremiumType { get; set; }
    }
}
