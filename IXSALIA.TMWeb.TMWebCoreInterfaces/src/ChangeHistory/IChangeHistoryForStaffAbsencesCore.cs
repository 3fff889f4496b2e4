using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory
{
    /// <summary>
    /// Tracks changes of staff absences and provides services for the change history entries.
    /// </summary>
    public interface IChangeHistoryForStaffAbsencesCore : IChangeHistoryCore
    {
        /// <summary>
        /// Gets change entries for staff absences.
        /// </summary>
        /// <param name="interval">Time interval for which the change entries shall be loaded</param>
        /// <param name="entryCreator">Id of staff member, who made the changes. If &lt;= 0 => all</param>
        Task<IEnumerable<ChangeHistoryEntryForStaffAbsenceDto>> GetChangeEntriesForStaffAbsencesAsync(ITimeFrame interval = null,
            long entryCreator = 0,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Records one change to a staff absence; oldValue and newValue hold the states before and
        /// after the change.
        /// </summary>
        Task<ChangeHistoryEntryForStaffAbsenceDto> CreateChangeHistoryEntryForStaffAbsencesAsync(StaffAbsenceChangeType changeType,
            StaffAbsenceDto oldValue,
            StaffAbsenceDto newValue,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
