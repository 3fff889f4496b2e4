using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

namespace IXSALIA.TMWeb.TMWebEntityModel.ConfigurationAnalysis
{
    /// <summary>
    /// An object a user has hidden from one error of one configuration analysis. The kinds of
    /// object share one table.
    /// </summary>
    public abstract class HiddenObjectInConfigurationAnalysis
    {
        public long Id { get; set; }

        public long UserId { get; set; }

        public virtual User User { get; set; }

        public ConfigurationAnalysisType ConfigurationAnalysisType { get; set; }

        public ConfigurationErrorType ErrorType { get; set; }

        public abstract ObjectToHideForConfigurationAnalysisType GetObjectToHideForConfigurationAnalysisType();

        public abstract long GetIdOfObject();

        public HiddenObjectInConfigurationAnalysisDto ToDto()
        {
            return new HiddenObjectInConfigurationAnalysisDto
            {
                ConfigurationAnalysisType = ConfigurationAnalysisType,
                ErrorType = ErrorType,
                ObjectType = GetObjectToHideForConfigurationAnalysisType(),
                IdOfObject = GetIdOfObject()
            };
        }
    }
}
