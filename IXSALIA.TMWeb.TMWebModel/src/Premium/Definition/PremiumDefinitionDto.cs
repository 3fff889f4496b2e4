namespace IXSALIA.TMWeb.TMWebModel.Premium.Definition
{
    /// <summary>
    /// A premium definition. IsDeletable is determined when the definition is read and is not stored.
    /// </summary>
    public class PremiumDefinitionDto : MinimumPremiumDefinitionDto
    {
        public bool IsActive { get; set; }

        public bool IsAddedAutomaticallyToNewPremiumRegulation { get; set; }

        public bool IsDeletable { get; set; }
    }
}
