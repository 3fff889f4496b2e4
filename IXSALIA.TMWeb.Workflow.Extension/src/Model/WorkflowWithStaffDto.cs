/*
 * Extends WorkflowDto with the creator and the staff member as StaffDto values, taken from the
 * entity's Creator and Staff.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    public class WorkflowWithStaffDto : WorkflowDto
    {
        #region properties
        public WorkflowWithStaffDto()
        {

        }
        public StaffDto Creator { get; set; }

        public StaffDto Staff { get; set; }

        #endregion

        #region constructor

        public WorkflowWithStaffDto(WorkflowEntity workflowEntity)
        {
            ImportEntity(workflowEntity);
        }

        #endregion

        #region private methods

        private void ImportEntity(WorkflowEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            base.ImportEntity(entity);

            // Runs after the base import, so the common fields are already set. Both values are
            // converted with ToDto.
            Creator = entity.Creator.ToDto();
            Staff = entity.Staff.ToDto();
        }
        #endregion
    }
}
