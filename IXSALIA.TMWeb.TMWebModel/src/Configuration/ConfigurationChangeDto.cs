namespace IXSALIA.TMWeb.TMWebModel.Configuration
{
    /// <summary>
    /// A stored configuration value that was changed, given by its key.
    /// </summary>
    public class ConfigurationChangeDto
    {
        public ConfigurationChangeDto(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
