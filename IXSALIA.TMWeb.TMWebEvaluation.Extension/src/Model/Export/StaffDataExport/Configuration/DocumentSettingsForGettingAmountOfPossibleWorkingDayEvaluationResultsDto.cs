/*
 * Font size, page orientation and per-booked-working-time options for one document setting, the
 * same kinds of values that ConfigurationForStaffInfoDocumentDto holds per page type.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    public class DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
    {
        public double FontSize
        {
            get;
            set;
        }

        public OrientationType Orientation
        {
            get;
            set;
        }

        public InformationPerBookedWorkingTimeDto PerBookedWorkingTime
        {
            get;
            set;
        }
    }
}
