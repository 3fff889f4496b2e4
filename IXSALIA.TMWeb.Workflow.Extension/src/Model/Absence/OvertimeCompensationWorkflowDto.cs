/*
 * Read model of an overtime compensation workflow. From an entity, it checks the entity for null
 * and lets WorkflowDto import the shared fields. It then adds the staff id and a date frame
 * spanning the entity's first to last date. The parameterless constructor leaves everything at
 * defaults.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Absence
{
    public class OvertimeCompensationWorkflowDto : WorkflowDto
    {
        public OvertimeCompensationWorkflowDto()
        {
        }

        public OvertimeCompensationWorkflowDto(OvertimeCompensationAbsenceWorkflowEntity entity)
        {
            ImportEntity(entity);
        }

        public long StaffId { get; set; }

        public IDateFrame Dates { get; set; }

        private void ImportEntity(OvertimeCompensationAbsenceWorkflowEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            base.ImportEntity(entity);

            StaffId = entity.StaffId;
            Dates = new DateFrame(entity.FirstDate.ToItensoDate(), entity.LastDate.ToItensoDate());
        }
    }
}
