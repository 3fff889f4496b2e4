using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public partial class WorkflowTaskCore
    {
        /// <summary>
        /// Loads the workflows that may give the staff a task: those of the configured types in a state one of the
        /// configured task types applies to. Workflows of other staff are loaded only when a right reaches them (all or
        /// group); the exact check per workflow is left to <see cref="GenerateWorkflowTaskFromWorkflow" />.
        /// </summary>
        private async Task<IEnumerable<WorkflowWithStaffDto>> GetApproximatedWorkflowsAsync(long ownStaffId, IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> workflowTypeConfigurations, CancellationToken cancellationToken = default)
        {
            var accessRights = workflowTypeConfigurations.SelectMany(configuration => configuration.AccessRightsForTaskTypes).ToList();
            if (!accessRights.Any())
            {
                return Enumerable.Empty<WorkflowWithStaffDto>();
            }

            var states = accessRights.Select(rights => GetWorkflowStateForWorkflowTask(rights.WorkflowTaskType)).Distinct().ToList();
            var workflowTypes = workflowTypeConfigurations.Select(configuration => configuration.Type).Distinct().ToList();

            if (accessRights.Any(rights => rights.All || rights.Group))
            {
                return await workflowCore.GetWorkflowsForAllStaffAsync(null, states, workflowTypes, cancellationToken);
            }

            return await workflowCore.GetWorkflowsForSingleStaffAsync(ownStaffId, null, states, workflowTypes, cancellationToken);
        }
    }
}
