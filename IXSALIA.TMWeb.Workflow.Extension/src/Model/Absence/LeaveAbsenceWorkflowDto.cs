/*
 * Read model of a leave absence workflow. The entity constructor checks the entity for null and
 * lets the base WorkflowDto import the shared fields. It then copies the staff id, converts the
 * first and last dates into an Itenso date frame, and copies the day evaluation and expected leave
 * days. The parameterless constructor leaves every property at its default.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebModel.Workflow.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Absence
{
    public class LeaveAbsenceWorkflowDto : WorkflowDto
    {
        public LeaveAbsenceWorkflowDto()
        {
        }

        public LeaveAbsenceWorkflowDto(LeaveAbsenceWorkflowEntity leaveAbsenceWorkflowEntity)
        {
            ImportEntity(leaveAbsenceWorkflowEntity);
        }

        public long StaffId { get; set; }

        public IDateFrame Dates { get; set; }

        public LeaveDayAppraisalForWorkflowType DayEvaluation { get; set; }

        public double ExpectedLeaveDays { get; set; }

        private void ImportEntity(LeaveAbsenceWorkflowEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            base.ImportEntity(entity);

            StaffId = entity.StaffId;
            Dates = new DateFrame(entity.FirstDate.ToItensoDate(), entity.LastDate.ToItensoDate());
            DayEvaluation = entity.DayEvaluation;
            ExpectedLeaveDays = entity.ExpectedLeaveDays;
        }
    }
}
