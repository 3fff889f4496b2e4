/*
 * Declares one asynchronous query listing the activated WorkflowType values, taking only a
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow
{
    public interface IGlobalWorkflowSettingsCoreBase
    {
        Task<IEnumerable<WorkflowType>> GetActivatedWorkflowTypesAsync(CancellationToken cancellationToken = default);
    }
}
