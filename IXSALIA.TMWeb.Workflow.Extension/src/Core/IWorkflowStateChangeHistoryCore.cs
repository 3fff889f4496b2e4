/*
 * Contract for recording a state change from before and after snapshots of the workflow, the
 * issuing id and an explanation.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public interface IWorkflowStateChangeHistoryCore
    {
        Task CreateEntryAsync(WorkflowDto workflowBeforeStateChange, WorkflowDto workflowAfterStateChange, long issuer, string explanation, CancellationToken cancellationToken = default);
    }
}
