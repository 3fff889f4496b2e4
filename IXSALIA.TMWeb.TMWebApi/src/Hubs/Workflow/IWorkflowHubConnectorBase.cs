using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebApi.Hubs.Workflow
{
	/// <summary>
	/// The part of a <see cref="WorkflowHub" /> connector the web application knows; the workflow module implements it.
	/// </summary>
	public interface IWorkflowHubConnectorBase
	{
		/// <summary>
		/// Sends the workflows relevant to the user's assigned staff to the user's connections.
		/// </summary>
		Task SendWorkflowsToUserAsync(long userId, CancellationToken cancellationToken = default);
	}
}
