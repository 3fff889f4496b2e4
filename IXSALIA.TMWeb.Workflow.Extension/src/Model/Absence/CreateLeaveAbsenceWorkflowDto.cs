/*
 * Request payload for creating a leave absence workflow. It carries the date frame, the day
 * evaluation and the expected number of leave days.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Workflow.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Absence
{
    public class CreateLeaveAbsenceWorkflowDto : CreateWorkflowBaseDto
    {
        public IDateFrame Dates { get; set; }

        public LeaveDayAppraisalForWorkflowType DayEvaluation { get; set; }

        public double ExpectedLeaveDays { get; set; }
    }
}
