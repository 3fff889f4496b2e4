using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory
{
    /// <summary>
    /// Tracks changes of absence causes and provides services for the change history entries.
    /// </summary>
    public interface IChangeHistoryForAbsenceCausesCore : IChangeHistoryCore
    {
        /// <summary>
        /// Gets change entries for absence causes.
        /// </summary>
        /// <param name="interval">Time interval for which the change entries shall be loaded</param>
        /// <param name="entryCreator">Id of staff member, who made the changes. If &lt;= 0 => all</param>
        Task<IEnumerable<ChangeHistoryEntryForAbsenceCauseDto>> GetChangeEntriesForAbsenceCausesAsync(ITimeFrame interval = null, long entryCreator = 0, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Records one change to an absence cause; oldValue and newValue hold the states before and
        /// after the change.
        /// </summary>
        Task<ChangeHistoryEntryForAbsenceCauseDto> CreateChangeHistoryEntryForAbsenceCauseAsync(AbsenceCauseChangeType changeType,
            AbsenceCauseDto oldValue,
            AbsenceCauseDto newValue,
            CancellationToken cancellationToken = default(CancellationToken));
   }
}
