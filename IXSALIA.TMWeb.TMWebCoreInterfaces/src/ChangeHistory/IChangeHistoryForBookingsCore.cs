using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory
{
    /// <summary>
    /// Tracks changes of time bookings and provides services for the change history entries.
    /// </summary>
    public interface IChangeHistoryForBookingsCore : IChangeHistoryCore
    {
        /// <summary>
        /// Gets change entries for bookings.
        /// </summary>
        /// <param name="interval">Time interval for which the change entries shall be loaded</param>
        /// <param name="entryCreator">Id of staff member, who made the changes. If &lt;= 0 => all</param>
        Task<IEnumerable<ChangeHistoryEntryForTimeBookingDto>> GetChangeEntriesForTimeBookingsAsync(ITimeFrame interval = null, long entryCreator = 0, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Records one change to a time booking; oldValue and newValue hold the states before and
        /// after the change.
        /// </summary>
        Task<ChangeHistoryEntryForTimeBookingDto> CreateChangeHistoryEntryForTimeBookingAsync(TimeBookingChangeType changeType,
            TimeBookingDto oldValue,
            TimeBookingDto newValue,
            CancellationToken cancellationToken = default(CancellationToken));
   }
}
