namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    /// <summary>
    /// A configuration error found by the configuration analysis.
    /// </summary>
    public class ConfigurationErrorDto
    {
        public ConfigurationErrorType ConfigurationError { get; set; }

        public bool IsHidden { get; set; }

        public bool IsHideable { get; set; }
    }

    /// <summary>
    /// A configuration error that refers to the object it was found at.
    /// </summary>
    public class ConfigurationErrorDto<InvalidObjectT> : ConfigurationErrorDto
    {
        public InvalidObjectT InvalidObject { get; set; }
    }
}
