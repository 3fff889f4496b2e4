/*
 * Passes reads and changes of the set of staff hidden in the irregularity report straight through
 * to the data accessor, adding no logic of its own. Each method returns the accessor's task
 * unawaited, so its results and exceptions reach the caller unchanged.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.IrregularityReport;

public class HiddenStaffInIrregularityReportCore : IHiddenStaffInIrregularityReportCore
{
    /// <summary>
    /// The single collaborator, supplied through the constructor; every method delegates to it.
    /// </summary>
    private readonly IIrregularityReportDataAccessor irregularityReportDataAccessor;

    public HiddenStaffInIrregularityReportCore(IIrregularityReportDataAccessor irregularityReportDataAccessor)
    {
        this.irregularityReportDataAccessor =
            irregularityReportDataAccessor;
    }

    public Task<IEnumerable<long>> GetIdsOfHiddenStaffAsync(
        CancellationToken cancellationToken = default)
    {
        return irregularityReportDataAccessor.GetIdsOfHiddenStaffAsync(cancellationToken);
    }

    public Task ShowStaffAsync(long staffId, CancellationToken cancellationToken = default)
    {
        return irregularityReportDataAccessor.ShowStaffAsync(staffId, cancellationToken);
    }

    public Task HideStaffAsync(long staffId, CancellationToken cancellationToken = default)
    {
        return irregularityReportDataAccessor.HideStaffAsync(staffId, cancellationToken);
    }
}
