/*
 * Contract for moving a workflow to a new state, either by concluding it or by reviewing it, each
 * described by its own request dto.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public interface IWorkflowStateChangeCore
    {
        Task ConcludeAsync(PerformWorkflowConclusionDto performWorkflowConclusion, CancellationToken cancellationToken = default);

        Task ReviewAsync(PerformWorkflowReviewDto performWorkflowReview, CancellationToken cancellationToken = default);
    }
}
