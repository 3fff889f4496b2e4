/*
 * Asynchronous read contract for stored time balances per staff member and working day, using
 * Itenso Date values and IDateFrame ranges. It returns single balances as a nullable TimeSpan and
 * batch balances as a dictionary keyed by staff id. It also checks whether a working day is
 * calculated and reports the earliest and latest calculated working days. Entries for a date frame
 * can be read for one staff member, for a set of staff ids, or without a staff parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount {
    public interface ITimeAccountBalanceCore {
        // Receive
        Task<TimeSpan?> GetBalanceAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
        /// <summary>
        /// Dictionary values are TimeSpan?, so a staff id can map to no balance.
        /// </summary>
        Task<IDictionary<long, TimeSpan?>> GetBalanceAsync(IEnumerable<long> staffIds, Date workingDay, CancellationToken cancellationToken = default);
        Task<bool> IsWorkingDayCalculatedAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
        Task<TimeBalanceForRangeOfDaysDto> GetTimeBalanceForWorkingDaysAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default);
        Task<IDictionary<long, Date?>> GetLatestCalculatedWorkingDaysAsync(CancellationToken cancellationToken = default);
        Task<Date?> GetLatestCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default);
        Task<IEnumerable<EarliestAndLatestCalculatedWorkingDayDto>> GetEarliestAndLatestCalculatedWorkingDayAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
        Task<EarliestAndLatestCalculatedWorkingDayDto> GetEarliestAndLatestCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default);
        /// <summary>
        /// Same query as the staff-specific overload but without a staff id. The next overload
        /// narrows it to a given set and puts the frame first, the reverse of the single-staff
        /// parameter order.
        /// </summary>
        Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

        // Newer Receive
        Task<IEnumerable<TimeBalanceEntryDto>> GetLatestCalculatedTimeBalanceEntryAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
        Task<TimeBalanceEntryDto> GetLatestCalculatedTimeBalanceEntryAsync(long staffId, CancellationToken cancellationToken = default);
    }
}
