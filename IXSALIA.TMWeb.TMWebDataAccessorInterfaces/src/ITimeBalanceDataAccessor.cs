using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   /// <summary>
   /// Balances are stored as one time balance entry per staff per calculated working day. A null
   /// balance means no entry was found.
   /// </summary>
   public interface ITimeBalanceDataAccessor : IDisposable //we need disposal for testing
   {
      /// <summary>
      /// Gets the balance of a <see cref="TimeBalanceEntry"/> on a given <see cref="Date"/> for a given
      /// <see cref="staffId"/>.
      /// </summary>
      Task<TimeSpan?> GetBalanceAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

      /// <summary>
      /// Gets the balance of a <see cref="TimeBalanceEntry"/> on a given <see cref="Date"/> for a given
      /// <see cref="staffIds"/>.
      /// </summary>
      Task<IDictionary<long, TimeSpan?>> GetBalanceAsync(IEnumerable<long> staffIds, Date workingDay, CancellationToken cancellationToken = default);

      /// <summary>
      /// Gets the evaluated balance of a <see cref="TimeBalanceEntry"/> on a given <see cref="Date"/> for a given
      /// <see cref="staffId"/>.
      /// </summary>
      /// <remarks>This method tries to intuitively evaluate a balance for a day included into the time account.
      /// Therefore it stops searching if it find the provided date as valid time account date using the most latest time account closing date
      /// for the staff.
      /// If it finds, the last known balance to this date is searched for.</remarks>
      Task<TimeSpan?> GetBalanceAsync(long staffId, Date workingDay, Date minFallbackWorkingDay, CancellationToken cancellationToken = default);
      
      /// <summary>
      /// Determines if the given working day (<see cref="Date"/>) for a certain <see cref="staffId"/> was
      /// already (in the past) calculated by the staff times calculation service.
      /// </summary>
      Task<bool> IsWorkingDayCalculatedAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

      /// <summary>
      /// Inserts or updates a <see cref="TimeBalanceEntry"/> for a given <see cref="staffId"/> and a given
      /// <see cref="workingDay"/> in the repository.
      /// </summary>
      Task UpdateTimeBalanceEntryAsync(TimeBalanceEntryDto entry, CancellationToken cancellationToken = default);

      /// <summary>
      /// Batch form of UpdateTimeBalanceEntryAsync. It returns the entries as written.
      /// </summary>
      Task<IEnumerable<TimeBalanceEntryDto>> UpdateTimeBalanceEntriesAsync(IEnumerable<TimeBalanceEntryDto> entries, CancellationToken cancellationToken = default);

      /// <summary>
      /// Deletes all time balance entries of the given <see cref="staffId"/> on the given <see cref="date"/> and all following days.
      /// </summary>
      /// <returns>The set of all time balance entries INCLUDING the currently recently deleted.</returns>
      Task<IEnumerable<TimeBalanceEntryDto>> DeleteAllTimeBalanceEntriesFromDateOnAsync(long staffId, Date date, CancellationToken cancellationToken = default);

      /// <summary>
      /// Deletes all time balance entries of the given <see cref="staffId"/> on the given <see cref="date"/> and all preceding days. -> <see cref="date"/> exclusive
      /// </summary>
      /// <returns>The set of all time balance entries EXCLUDING the currently recently deleted <see cref="TimeBalanceEntry"/> but only including the last deleted <see cref="TimeBalanceEntry"/>.</returns>
      Task<IEnumerable<TimeBalanceEntryDto>> DeleteAllTimeBalanceEntriesBeforeDateAsync(long staffId, Date? date, CancellationToken cancellationToken = default);

      /// <summary>
      /// Returns null when no working day has been calculated yet for the staff.
      /// </summary>
      Task<Date?> GetLatestCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default);

      /// <summary>
      /// Maps each given staff id to its latest calculated day. A staff with nothing calculated may
      /// map to null.
      /// </summary>
      Task<IDictionary<long, Date?>> GetLatestCalculatedWorkingDayOfSeveralStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
      
      Task<IDictionary<long, Date?>> GetLatestCalculatedWorkingDaysOfAllStaffAsync(CancellationToken cancellationToken = default);
      
      /// <summary>
      /// Returns the first and the last calculated working day of each staff in a single call.
      /// </summary>
      Task<IEnumerable<EarliestAndLatestCalculatedWorkingDayDto>> GetEarliestAndLatestCalculatedWorkingDayAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
      
      /// <summary>
      /// Retrieves the first calculated working day for the given <see cref="staffId"/>.
      /// </summary>
      /// <param name="staffId">The Id of the staff for which the first calculated working day should be retrieved.</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>The first calculated working day of the staff.</returns>
      Task<Date?> GetFirstCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default);
      
      /// <summary>
      /// Retrieves the first calculated working day for the given <see cref="staffIds"/>.
      /// </summary>
      /// <param name="staffIds">The Ids of the staff for which the first calculated working day should be retrieved.</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>The first calculated working day of the staff.</returns>
      Task<IDictionary<long, Date?>> GetFirstCalculatedWorkingDaysAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
      
      /// <summary>
      /// Retrieves the first calculated working day for all staff.
      /// </summary>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>The first calculated working day of all staff.</returns>
      Task<IDictionary<long, Date?>> GetFirstCalculatedWorkingDayOfAllStaffAsync(CancellationToken cancellationToken = default);

      /// <summary>
      /// Without a staff filter, this returns the entries of all staff on the given working days.
      /// </summary>
      Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, CancellationToken cancellationToken = default);

      Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, long staffId, CancellationToken cancellationToken = default);

      Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

      /// <summary>
      /// The list form returns the latest calculated entry for each staff.
      /// </summary>
      Task<IEnumerable<TimeBalanceEntryDto>> GetLatestCalculatedTimeBalanceEntryAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

      Task<TimeBalanceEntryDto> GetLatestCalculatedTimeBalanceEntryAsync(long staffId, CancellationToken cancellationToken = default);
   }
}
