/*
 * Declares cancellable asynchronous operations to list the hidden staff identifiers of the
 * irregularity report and to show or hide one staff member by identifier.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport
{
    public interface IHiddenStaffInIrregularityReportCore
    {
        Task<IEnumerable<long>> GetIdsOfHiddenStaffAsync(CancellationToken cancellationToken = default);

        Task ShowStaffAsync(long staffId, CancellationToken cancellationToken = default);

        Task HideStaffAsync(long staffId, CancellationToken cancellationToken = default);
    }
}
