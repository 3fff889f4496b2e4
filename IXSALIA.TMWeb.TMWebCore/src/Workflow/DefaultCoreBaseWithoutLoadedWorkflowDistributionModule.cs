/*
 * Answers workflow queries as if no workflow exists: the list of activated workflow types comes
 * back as an already completed, empty task, while asking for the staff of a workflow throws at
 * once, before any task is returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.TMWebCore.Workflow
{
	public class DefaultCoreBaseWithoutLoadedWorkflowDistributionModule : IGlobalWorkflowSettingsCoreBase, IGetWorkflowCoreBase
	{
		#region Interface Members

		public Task<IEnumerable<WorkflowType>> GetActivatedWorkflowTypesAsync(CancellationToken cancellationToken = default)
		{
			return Task.FromResult(Enumerable.Empty<WorkflowType>());
		}

		public Task<IEnumerable<long>> GetStaffResourcesOfWorkflowAsync(long workflowId, CancellationToken cancellationToken = default)
		{
			throw new WorkflowDistributionModuleIsNotActivatedException();
		}

        #endregion
    }
}
