/*
 * Layout and content settings for the staff info export: the working day result columns with their
 * indices, page orientation and font size both inside and outside the time balance list, toggles
 * for the abbreviation explanation and for detailed corrections, and the per booked working time
 * options.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration
{
    public class StaffInfoExportConfigurationDto
    {
        public StaffInfoExportConfigurationDto()
        {
        }

        public IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto>? WorkingDayEvaluationResultColumns { get; set; }

        public OrientationType OrientationOfPagesWithTimeBalanceList { get; set; }

        public OrientationType OrientationOfPagesWithoutTimeBalanceList { get; set; }

        public double FontSizeOfTimeBalanceList { get; set; }

        public double FontSizeOutsideOfTimeBalanceList { get; set; }

        public bool IsShowingAbbreviationExplanation { get; set; }

        public bool IsShowingDetailedTimeAccountCorrections { get; set; }

        public InformationPerBookedWorkingTimeDto? PerBookedWorkingTime { get; set; }
    }
}
