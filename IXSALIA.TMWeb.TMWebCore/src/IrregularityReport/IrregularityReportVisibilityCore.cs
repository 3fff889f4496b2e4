/*
 * Passes irregularity report visibility requests straight to the data accessor. One call marks one
 * staff member's irregularities of a single type as visible or hidden over a frame of working
 * days, with an optional reason. The other lists the hidden entries for a set of staff within a
 * frame.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.IrregularityReport;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;

namespace IXSALIA.TMWeb.TMWebCore.IrregularityReport
{
	public class IrregularityReportVisibilityCore : IIrregularityReportVisibilityCore
	{
		private readonly IIrregularityReportDataAccessor irregularityReportDataAccessor;

		public IrregularityReportVisibilityCore(IIrregularityReportDataAccessor irregularityReportDataAccessor) {
			this.irregularityReportDataAccessor = irregularityReportDataAccessor;
		}

		/// <summary>
		/// Does no checks of its own. The reason defaults to an empty string rather than null, and
		/// the accessor's task is returned directly without awaiting it.
		/// </summary>
		public Task SetVisibilityOfIrregularitiesAsync(IDateFrame workingDays, long staffId, IrregularityType irregularityType, bool isVisible, string reason = "",
		                                               CancellationToken cancellationToken = default) {
			return irregularityReportDataAccessor.SetVisibilityOfIrregularitiesAsync(workingDays, staffId, irregularityType, isVisible, reason, cancellationToken);
		}

		public Task<IEnumerable<HiddenIrregularitiesForIrregularityReportDto>> GetHiddenEntriesForIrregularityReportAsync(IDateFrame workingDays, IEnumerable<long> staffIds,
		                                                                                                                  CancellationToken cancellationToken = default) {
			return irregularityReportDataAccessor.GetHiddenEntriesForIrregularityReportAsync(workingDays, staffIds, cancellationToken);
		}
	}
}
