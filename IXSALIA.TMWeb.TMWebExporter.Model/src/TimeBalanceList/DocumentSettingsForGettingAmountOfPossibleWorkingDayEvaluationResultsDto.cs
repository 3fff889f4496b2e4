using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    /// <summary>
    /// Document settings that decide how many working day evaluation results can be shown.
    /// </summary>
    public class DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
    {
        public double FontSize { get; set; }

        public OrientationType Orientation { get; set; }

        /// <summary>
        /// Null when no per-booking information is configured.
        /// </summary>
        public InformationPerBookedWorkingTimeDto? PerBookedWorkingTime { get; set; }
    }
}
