/*
 * Contract for building a staff member's task list from workflows. The staff group lookup returns
 * a map from long ids to lists of long ids. The synchronous task generation and availability
 * methods take that map as input, so it must be fetched before either of them is called.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WorkflowState = IXSALIA.TMWeb.TMWebModel.Workflow.WorkflowStateType;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public interface IWorkflowTaskCore
    {
        Task<IEnumerable<WorkflowTaskDto>> GetOwnTasksAsync(long ownStaffId, IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> workflowTypeConfigurations, CancellationToken cancellationToken = default);

        /// <summary>
        /// Builds a task for one workflow from its lifecycle and type configuration; ownStaffId is
        /// nullable here, unlike in GetOwnTasksAsync.
        /// </summary>
        WorkflowTaskDto GenerateWorkflowTaskFromWorkflow(WorkflowWithStaffDto workflow, WorkflowTypeLifecycleDto lifecycle,
            GetWorkflowsOfTypeForGeneratingTasksConfigurationDto configuration, long? ownStaffId, IDictionary<long, IEnumerable<long>> assignedStaffOfStaffGroups);

        bool IsWorkflowTaskAvailableForWorkflow(WorkflowState currentState, long workflowStaff, WorkflowTypeLifecycleDto lifecycle,
            GetWorkflowsOfTypeForGeneratingTasksConfigurationDto configuration, long? ownStaffId, IDictionary<long, IEnumerable<long>> assignedStaffOfStaffGroups);

        Task<IDictionary<long, IEnumerable<long>>> GetAssignedStaffOfRelevantStaffGroupsAsync(IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> workflowTypeConfigurations, CancellationToken cancellationToken = default);
    }
}
