/*
 * Declares one asynchronous query that returns the long ids of staff resources linked to a
 * workflow id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow
{
    public interface IGetWorkflowCoreBase
    {
        Task<IEnumerable<long>> GetStaffResourcesOfWorkflowAsync(long workflowId, CancellationToken cancellationToken = default);
    }
}
