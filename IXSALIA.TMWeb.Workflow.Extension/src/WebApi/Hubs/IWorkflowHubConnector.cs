using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebApi.Hubs.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Hubs
{
    /// <summary>
	/// An interface which should be used to connect with a <see cref="WorkflowHub"/>.
	/// </summary>
	public interface IWorkflowHubConnector : IWorkflowHubConnectorBase
    {
        /// <summary>
        /// Sends an event for added workflows to a group, identified by staff id.
        /// All connected clients who relates to this staff id will receive this event.
        /// </summary>
        /// <param name="staffId">The staff identifier.</param>
        /// <param name="addedWorkflows">The workflows, which should be sent as event to the group with the provided staff id.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task SendEventForAddedWorkflowsAsync(long staffId, IEnumerable<WorkflowDto> addedWorkflows, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends an event for edited workflows to a group, identified by staff id.
        /// All connected clients who relates to this staff id will receive this event.
        /// </summary>
        /// <param name="staffId">The staff identifier.</param>
        /// <param name="editedWorkflows">The workflows, which should be sent as event to the group with the provided staff id.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task SendEventForEditedWorkflowsAsync(long staffId, IEnumerable<WorkflowDto> editedWorkflows, CancellationToken cancellationToken = default);
    }
}
