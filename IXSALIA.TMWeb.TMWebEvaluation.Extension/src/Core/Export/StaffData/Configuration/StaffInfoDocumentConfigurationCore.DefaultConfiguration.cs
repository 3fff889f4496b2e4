using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration
{
    public partial class StaffInfoDocumentConfigurationCore
    {
        private const double defaultFontSize = 8d;

        /// <summary>
        /// The configuration used while none is stored: font size 8, the time balance list in landscape and the
        /// other pages in portrait, the booked working time per booking, the abbreviation legend, and as many of the
        /// common working day evaluation result columns (in the order of their type) as fit the page.
        /// </summary>
        private ConfigurationForStaffInfoDocumentDto GenerateDefaultConfigurationForStaffInfoDocumentDto()
        {
            var perBookedWorkingTime = new InformationPerBookedWorkingTimeDto { BookedWorkingTime = true };

            int amountOfPossibleColumns = GetAmountOfPossibleWorkingDayEvaluationResults(new DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
            {
                FontSize = defaultFontSize,
                Orientation = OrientationType.Landscape,
                PerBookedWorkingTime = perBookedWorkingTime
            });

            var columns = EnumUtils.GetValues<WorkingDayEvaluationResultColumnType>()
                .Except(new[] { WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo, WorkingDayEvaluationResultColumnType.PremiumDefinition })
                .Take(amountOfPossibleColumns)
                .Select((columnType, index) => new WorkingDayEvaluationResultColumnWithIndexDto { Type = columnType, Index = index })
                .ToList();

            return new ConfigurationForStaffInfoDocumentDto
            {
                FontSizeOfTimeBalanceList = defaultFontSize,
                FontSizeOutsideOfTimeBalanceList = defaultFontSize,
                OrientationOfPagesWithTimeBalanceList = OrientationType.Landscape,
                OrientationOfPagesWithoutTimeBalanceList = OrientationType.Portrait,
                IsShowingAbbreviationExplanation = true,
                IsShowingDetailedTimeAccountCorrections = false,
                PerBookedWorkingTime = perBookedWorkingTime,
                WorkingDayEvaluationResultColumns = columns
            };
        }
    }
}
