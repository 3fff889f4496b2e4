/*
 * Contract for reading workflow type lifecycles, either one at a time with an optional custom type
 * id or for several types at once. It also reads the initial state of a type, and that lookup
 * requires a custom type id because its parameter is not nullable.
 */
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public interface IWorkflowTypeLifecycleCore
    {
        Task<WorkflowTypeLifecycleDto> GetAsync(WorkflowType workflowType, long? customWorkflowTypeId, CancellationToken cancellationToken = default);

        Task<IEnumerable<WorkflowTypeLifecycleDto>> GetAsync(IEnumerable<WorkflowType> workflowTypes, CancellationToken cancellationToken = default);

        Task<WorkflowStateType> GetInitialStateOfWorkflowTypeAsync(WorkflowType workflowType, long customWorkflowTypeId, CancellationToken cancellationToken = default);
    }
}
