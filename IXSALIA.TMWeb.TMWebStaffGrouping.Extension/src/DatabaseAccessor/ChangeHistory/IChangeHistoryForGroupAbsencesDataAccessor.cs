namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor.ChangeHistory
{
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
    using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Contains methods to retrieve change history data related to group absences.
    /// </summary>
    public interface IChangeHistoryForGroupAbsencesDataAccessor : IChangeHistoryDataAccessor
    {
        /// <summary>
        /// Gets change history entries for group absences.
        /// </summary>
        /// <param name="interval">The optional interval for filtering entries. If no interval is specified, entries for the last 30 days will be returned.</param>
        /// <param name="entryCreator">View only the changes associated with the specified creator.</param>
        /// <param name="cancellationToken">The cancellation token to stop the task.</param>
        /// <returns>A collection of change entries for group absences.</returns>
        /// <exception cref="System.InvalidOperationException">If any unhandled exception occurred.</exception>
        Task<IEnumerable<ChangeHistoryEntryForGroupAbsenceDto>> GetChangeEntriesForGroupAbsencesAsync(
            ITimeFrame interval = null,
            long entryCreator = 0,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new change history entry for group absences.
        /// </summary>
        /// <param name="entryToCreate">The change history entry to create.</param>
        /// <param name="cancellationToken">The cancellation token to stop the task.</param>
        /// <returns>The created change history entry.</returns>
        /// <exception cref="System.InvalidOperationException">If any unhandled exception occurred.</exception>
        Task<ChangeHistoryEntryForGroupAbsenceDto> CreateChangeHistoryEntryForGroupAbsencesAsync(
            ChangeHistoryEntryForGroupAbsenceDto entryToCreate,
            CancellationToken cancellationToken = default);
    }
}
