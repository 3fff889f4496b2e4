/*
 * Changes and reads irregularity visibility over an IDateFrame of working days. One call sets one
 * irregularity type visible or hidden for one staff member. The other returns hidden entries for
 * several staff identifiers.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport
{
    public interface IIrregularityReportVisibilityCore
    {
        /// <summary>
        /// isVisible chooses between showing and hiding; the reason parameter is optional.
        /// </summary>
        Task SetVisibilityOfIrregularitiesAsync(IDateFrame workingDays, long staffId, IrregularityType irregularityType, bool isVisible, string reason = "",
                                                CancellationToken cancellationToken = default);

        Task<IEnumerable<HiddenIrregularitiesForIrregularityReportDto>> GetHiddenEntriesForIrregularityReportAsync(IDateFrame workingDays, IEnumerable<long> staffIds,
                                                                                                                    CancellationToken cancellationToken = default);
    }
}
