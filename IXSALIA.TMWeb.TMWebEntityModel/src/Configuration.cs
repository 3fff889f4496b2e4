namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// One server setting, a value stored as text under its key name.
    /// </summary>
    public class Configuration
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
