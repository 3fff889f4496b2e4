namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    /// <summary>
    /// An object (staff or contract) that a user has hidden from an error of the configuration analysis.
    /// </summary>
    public class HiddenObjectInConfigurationAnalysisDto
    {
        public ConfigurationAnalysisType ConfigurationAnalysisType { get; set; }

        public ConfigurationErrorType ErrorType { get; set; }

        public ObjectToHideForConfigurationAnalysisType ObjectType { get; set; }

        public long IdOfObject { get; set; }
    }
}
