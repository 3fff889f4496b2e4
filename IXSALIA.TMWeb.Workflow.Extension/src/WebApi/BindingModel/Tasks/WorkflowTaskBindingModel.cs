using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Tasks
{
    /// <summary>
    /// A task of the current user: the workflow, the step to perform and the state it leads to.
    /// </summary>
    public class WorkflowTaskBindingModel
    {
        public WorkflowTaskBindingModel(WorkflowTaskDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Workflow = new WorkflowOfWorkflowOverviewBindingModel(dto.Workflow);
            NextState = (WorkflowStateTypeWebApi)dto.NextState;
            TaskType = (WorkflowTaskTypeWebApi)dto.TaskType;
        }

        public WorkflowOfWorkflowOverviewBindingModel Workflow { get; set; }

        public WorkflowStateTypeWebApi NextState { get; set; }

        public WorkflowTaskTypeWebApi TaskType { get; set; }
    }
}
