using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ChangeHistory.Absence
{
    /// <summary>
    /// Change history for staff absences. An entry creator of 0 returns the entries of all users,
    /// and a null interval applies no time limit. The shared base members come from
    /// IChangeHistoryDataAccessor.
    /// </summary>
    public interface IChangeHistoryForStaffAbsenceDataAccessor : IChangeHistoryDataAccessor, IDisposable
    {
        /// <summary>
        /// Gets all change history entries for staff absence in a database restricted by the interval given.
        /// </summary>
        /// <param name="interval">If null, no restriction for getting the entries occurs. Otherwise, the entries will be restricted to the ones which match this interval.</param>
        /// <param name="entryCreator"> If 0, the entries of all users are returned. Otherwise, only the ones of the user, whose id is contained, are returned.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>A task of a collection of the change history entries for staff absence dto.</returns>
        Task<IEnumerable<ChangeHistoryEntryForStaffAbsenceDto>> GetChangeEntriesForStaffAbsencesAsync(ITimeFrame interval = null, long entryCreator = 0L, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates an change history entry in the database for a staff absence.
        /// </summary>
        /// <param name="entryToCreate"></param>
        Task<ChangeHistoryEntryForStaffAbsenceDto> CreateChangeHistoryEntryForStaffAbsencesAsync(ChangeHistoryEntryForStaffAbsenceDto entryToCreate, CancellationToken cancellationToken = default);
    }
}
