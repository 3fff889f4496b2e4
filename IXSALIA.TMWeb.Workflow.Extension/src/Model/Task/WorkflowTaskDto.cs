/*
 * Describes one task: the workflow together with its staff, the kind of task, and the state named
 * as the workflow's next one.
 */
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Task
{
    public class WorkflowTaskDto
    {
        #region properties

        public WorkflowWithStaffDto Workflow { get; set; }

        public WorkflowStateType NextState { get; set; }

        public WorkflowTaskType TaskType { get; set; }

        #endregion
    }
}
