namespace IXSALIA.TMWeb.TMWebException.ConfigurationAnalysis
{
    using System;

    /// <summary>   Exception <see cref="ConfigurationErrorOfAnalysisOfConfigurationAnalysisIsNotHideableException"/> indicates that an analysis of a configuration analysis (which was find by the configuration validation) could not be hidden.
    /// </summary>
    public class ConfigurationErrorOfAnalysisOfConfigurationAnalysisIsNotHideableException : TMWebBaseException
    {
        /// <summary>
        /// The error type passed here is named differently from this class, so a search by class
        /// name will not find its type.
        /// </summary>
        public ConfigurationErrorOfAnalysisOfConfigurationAnalysisIsNotHideableException()
            : base(ExceptionType.ConfigurationAnalysisConfigurationErrorOfAnalysisOfConfigurationAnalysisAreNotHideableException)
        {
        }
    }
}
