using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Workflow.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence
{
    [Table("LeaveAbsenceWorkflow")]
    public class LeaveAbsenceWorkflowEntity : WorkflowEntity
    {
        /// <summary>
        /// Whether each requested day counts as a full or a half leave day.
        /// </summary>
        public LeaveDayAppraisalForWorkflowType DayEvaluation { get; set; }

        /// <summary>
        /// Leave days the request is expected to use, e.g. 2.5.
        /// </summary>
        public double ExpectedLeaveDays { get; set; }
    }
}
