using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Util;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebException.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebTransaction;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// The time balance data accessor.
    /// </summary>
    public class TimeBalanceDataAccessor : BaseDataAccessor, ITimeBalanceDataAccessor
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeBalanceDataAccessor>();

        /// <summary>
        /// Creates an instance of <see cref="TimeBalanceDataAccessor"/>.
        /// </summary>
        /// <param name="entities">The framework entities.</param>
        public TimeBalanceDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        #region [ time balance entries read methods ]

        /// <summary>
        /// Gets the time balance of the staff with the given id for the given working day
        /// as <see cref="TimeSpan"/> object asynchronously.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the time balance for.</param>
        /// <param name="workingDay">The working day to get the time balance of.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields the time balance for the requested working day if a balance has been calculated for that date.</returns>
        public async Task<TimeSpan?> GetBalanceAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default)
        {
            // Delegates to the multi-staff overload; that overload puts every requested id in its
            // result with a null value when no entry exists, so both branches yield null for a
            // missing balance.
            if (!(await GetBalanceAsync(staffId.ToEnumerable(), workingDay, cancellationToken)).TryGetValue(staffId, out TimeSpan? balance))
            {
                return null;
            }

            return balance;
        }

        /// <summary>
        /// Gets the time balances of the staff with the given ids for the given working day
        /// as <see cref="TimeSpan"/> objects asynchronously.
        /// </summary>
        /// <param name="staffIds">The ids of the staff to get the time balances for.</param>
        /// <param name="workingDay">The working day to get the time balances of.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A dictionary containing time balances for each of the requested staff for the requested working days.</returns>
        public async Task<IDictionary<long, TimeSpan?>> GetBalanceAsync(IEnumerable<long> staffIds, Date workingDay, CancellationToken cancellationToken = default)
        {
            // staffIds is enumerated here and again by ToDictionary below, so it should be a
            // stable collection rather than a one-shot sequence.
            IList<TimeBalanceEntry> relevantTimeBalanceEntries =
                await Entities.TimeBalanceEntries.Where(timeBalanceEntry => timeBalanceEntry.WorkingDay == workingDay.DateTime &&
                                                                            staffIds.Contains(timeBalanceEntry.StaffId))
                                                 .ToListAsync(cancellationToken);

            // The result has one key per requested id, including ids with no stored entry (value
            // null). ToDictionary throws if staffIds contains the same id twice.
            return staffIds.ToDictionary(staffId => staffId,
                                         staffId =>
                                         {
                                             // Expects at most one stored entry per staff and day.
                                             // SingleOrDefault throws if there are several, which
                                             // UpdateTimeBalanceEntriesAsync otherwise tidies up
                                             // by deleting the extras.
                                             TimeBalanceEntry relevantTimeBalanceEntry = relevantTimeBalanceEntries.SingleOrDefault(timeBalanceEntry => timeBalanceEntry.StaffId == staffId);

                                             return relevantTimeBalanceEntry?.Balance.ToTimeSpan();
                                         });
        }

        /// <summary>
        /// Gets the time balance of the staff with the given id for the given working day
        /// as <see cref="TimeSpan"/> object asynchronously,
        /// if the requested time balance can not be found the method falls back to the latest calculated time balance
        /// starting from <see cref="workingDay"/>.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the time balance for.</param>
        /// <param name="workingDay">The working day to get the time balance of.</param>
        /// <param name="minFallbackWorkingDay">The minimal working day that is used for falling back to the latest calculated time balance.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task yields the time balance of the requested staff for the requested working day or the time balance of the staff for the 
        /// working day that is closest to the requested one but is earlier than it.
        /// If no balance has been found for <see cref="minFallbackWorkingDay"/> or after <see cref="workingDay"/>, the task yields <see langword="null"/>.</returns>
        public async Task<TimeSpan?> GetBalanceAsync(long staffId, Date workingDay, Date minFallbackWorkingDay, CancellationToken cancellationToken = default)
        {
            // The fallback window is [minFallbackWorkingDay, workingDay]. Equal dates are allowed
            // and restrict the lookup to that single day.
            if (workingDay < minFallbackWorkingDay)
            {
                throw new ArgumentException("the minimal fallback working day must not be after the working day to get the balance for");
            }

            // DiffMinutes(a, b) is b minus a in minutes. So ">= 0" keeps entries on or before
            // workingDay and "<= 0" keeps entries on or after minFallbackWorkingDay. Example:
            // workingDay 10th, min 1st, entries on the 3rd, 7th and 12th give the 7th.
            TimeBalanceEntry timeBalanceEntryEntity =
                await Entities.TimeBalanceEntries.AsNoTracking()
                              .Where(x => x.StaffId == staffId &&
                                          DbFunctions.DiffMinutes(x.WorkingDay, workingDay.DateTime) >= 0 &&
                                          DbFunctions.DiffMinutes(x.WorkingDay, minFallbackWorkingDay.DateTime) <= 0)
                              .OrderByDescending(x => x.WorkingDay) // this ensures that the latest time balance calculation is found first (based on working day)
                              .FirstOrDefaultAsync(cancellationToken);

            return timeBalanceEntryEntity?.Balance.ToTimeSpan();
        }

        /// <summary>
        /// Tells whether the time balance is already calculated for the staff and working day at hand.
        /// </summary>
        /// <param name="staffId">The id of the staff to check whether the time balance has already been calculated for.</param>
        /// <param name="workingDay">The working day to check whether the time balance has already been calculated for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields true if the time balance of the given staff and working day has already been calculated, false otherwise.</returns>
        public Task<bool> IsWorkingDayCalculatedAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default)
        {
            // Compares the stored WorkingDay exactly with the date's DateTime, so it relies on
            // stored working days having no time part.
            return Entities.TimeBalanceEntries.AnyAsync(x => x.StaffId == staffId && x.WorkingDay == workingDay.DateTime, cancellationToken);
        }

        /// <summary>
        /// Gets the earliest and latest working days for which the time balances have been calculated
        /// for the staff with the given ids.
        /// </summary>
        /// <param name="staffIds">The ids of the staff to get the earliest and latest 
        /// working days for which the time balances have been calculated.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances of type <see cref="EarliestAndLatestCalculatedWorkingDayDto"/>.
        /// Note that the task may yield an empty enumeration if there is no staff identified via the given ids.</returns>
        public async Task<IEnumerable<EarliestAndLatestCalculatedWorkingDayDto>> GetEarliestAndLatestCalculatedWorkingDayAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // An empty staffIds yields an empty result; every given id, even unknown ones, gets
            // exactly one DTO.
            CheckUtils.EnsureNotNull(staffIds);

            IList<EarliestAndLatestCalculatedWorkingDayDto> result = new List<EarliestAndLatestCalculatedWorkingDayDto>();

            foreach (long staffId in staffIds)
            {
                IQueryable<DateTime> calculatedWorkingDaysOfStaff = Entities.TimeBalanceEntries.AsNoTracking()
                                                                            .Where(x => x.StaffId == staffId)
                                                                            .Select(x => x.WorkingDay);

                // Any is checked first because Min/Max over an empty set of non-nullable DateTime
                // values throws. This costs three database round trips per staff.
                if (await calculatedWorkingDaysOfStaff.AnyAsync(cancellationToken))
                {
                    result.Add(new EarliestAndLatestCalculatedWorkingDayDto(staffId,
                                                                            (await calculatedWorkingDaysOfStaff.MinAsync(cancellationToken)).ToItensoDate(),
                                                                            (await calculatedWorkingDaysOfStaff.MaxAsync(cancellationToken)).ToItensoDate()));
                }
                else
                {
                    // A staff without any calculated day still gets a DTO, built with the id-only
                    // constructor.
                    result.Add(new EarliestAndLatestCalculatedWorkingDayDto(staffId));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the first working day for which the time balance has already been calculated for the staff with the given id asynchronously.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the first calculated working day for.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A task that yields the earliest working day for which the time balance has already been calculated or <see langword="null"/> if no time balances have been calculated for the staff.</returns>
        public async Task<Date?> GetFirstCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default)
        {
            TimeBalanceEntry timeBalanceEntryEntity =
                await Entities.TimeBalanceEntries.AsNoTracking()
                              .Where(x => x.StaffId == staffId)
                              .OrderBy(x => x.WorkingDay)
                              .FirstOrDefaultAsync(cancellationToken);

            // Null only when the staff has no entries at all.
            return timeBalanceEntryEntity?.WorkingDay.ToItensoDate();
        }

        /// <summary>
        /// Gets the first working days for which the time balance has already been calculated
        /// for the staff with the given ids asynchronously.
        /// </summary>
        /// <param name="staffIds">The ids of the staff to get the first calculated working day for.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<IDictionary<long, Date?>> GetFirstCalculatedWorkingDaysAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // Staff without entries form no group and are therefore absent here; they are added
            // below.
            Dictionary<long, Date?> firstCalculatedWorkingDaysOfStaff =
                await Entities.TimeBalanceEntries.AsNoTracking()
                              .Where(timeBalanceEntity => staffIds.Contains(timeBalanceEntity.StaffId))
                              .GroupBy(timeBalanceEntity => timeBalanceEntity.StaffId)
                              .ToDictionaryAsync(x => x.Key, x => (Date?)x.Min(timeBalanceEntry => timeBalanceEntry.WorkingDay).ToItensoDate(), cancellationToken);

            // add missing staff ids with null balances
            IDictionary<long, Date?> staffIdsToNull = staffIds.ToDictionary(staffId => staffId, staffId => (Date?)null);

            // ensure complete result by adding missing staff
            return firstCalculatedWorkingDaysOfStaff.Concat(staffIdsToNull)
                                                    .GroupBy(kvp => kvp.Key)
                                                    .ToDictionary(g => g.Key,
                                                                  g => g.First().Value);
        }

        /// <summary>
        /// Gets the first working days for which the time balance has already been calculated
        /// for all active staff asynchronously.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<IDictionary<long, Date?>> GetFirstCalculatedWorkingDayOfAllStaffAsync(CancellationToken cancellationToken = default)
        {
            // Covers every staff that has entries, active or not.
            IDictionary<long, Date?> firstCalculatedWorkingDaysOfStaff = await Entities.TimeBalanceEntries.AsNoTracking()
                                                                                       .GroupBy(x => x.StaffId)
                                                                                       .ToDictionaryAsync(x => x.Key,
                                                                                                          x => (Date?)x.Min(timeBalanceEntry => timeBalanceEntry.WorkingDay).ToItensoDate(),
                                                                                                          cancellationToken);

            IEnumerable<long> idsOfStaffWithCalculatedTimeBalances = firstCalculatedWorkingDaysOfStaff.Keys;

            // Only active staff without entries are added with null. Inactive staff appear only if
            // they already have entries.
            foreach (var staffId in (await Entities.Staff.AsNoTracking()
                                                   .Where(x => x.IsActive)
                                                   .Select(x => x.Id)
                                                   .ToListAsync(cancellationToken))
                                    .Except(idsOfStaffWithCalculatedTimeBalances))
            {
                // Add cannot collide, because Except has already removed ids that are present as
                // keys.
                firstCalculatedWorkingDaysOfStaff.Add(staffId, null);
            }

            return firstCalculatedWorkingDaysOfStaff;
        }

        /// <summary>
        /// Gets the time balance of all staff for the working days in the given date frame.
        /// </summary>
        /// <param name="workingDays">The date frame to get the time balances for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances of <see cref="TimeBalanceEntryDto"/> that contain the time balances of all staff for the given workingDay.</returns>
        public async Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            // Both bounds are inclusive. The entities are loaded first and converted to DTOs in
            // memory, since ToDto cannot be translated to SQL.
            return (await Entities.TimeBalanceEntries.AsNoTracking()
                                  .Where(x => x.WorkingDay >= workingDays.FirstDate.DateTime && x.WorkingDay <= workingDays.LastDate.DateTime)
                                  .ToListAsync(cancellationToken))
                             .Select(x => x.ToDto())
                             .ToList();
        }

        /// <summary>
        /// Gets the time balance of the staff with the given staff id for the working days in the given date frame.
        /// </summary>
        /// <param name="workingDays">The date frame to get the time balances for.</param>
        /// <param name="staffId">The staff id to the the time balances for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances of <see cref="TimeBalanceEntryDto"/> that contain the time balances of the staff with the given staff id for the given workingDay.</returns>
        public async Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, long staffId, CancellationToken cancellationToken = default)
        {
            // Throws for a null frame; the other overloads would instead fail when the query is
            // built.
            CheckUtils.EnsureNotNull(workingDays);
            return (await Entities.TimeBalanceEntries.AsNoTracking()
                                  .Where(x => x.WorkingDay >= workingDays.FirstDate.DateTime && x.WorkingDay <= workingDays.LastDate.DateTime && x.StaffId == staffId)
                                  .ToListAsync(cancellationToken))
                             .Select(x => x.ToDto())
                             .ToList();
        }

        /// <summary>
        /// Gets the time balance of the staff of the staff with the given staff ids for the working days in the given date frame.
        /// </summary>
        /// <param name="workingDays">The date frame to get the time balances for.</param>
        /// <param name="staffIds">The staff ids to the the time balances for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances of <see cref="TimeBalanceEntryDto"/> that contain the time balances of the staff with the given staff ids for the given workingDay.</returns>
        public async Task<IEnumerable<TimeBalanceEntryDto>> GetTimeBalanceEntriesForWorkingDaysAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // Materialized once so Contains becomes a SQL IN list and the sequence is not
            // re-enumerated.
            IList<long> staffIdsAsList = staffIds.ToList();
            return (await Entities.TimeBalanceEntries.AsNoTracking()
                                  .Where(x => staffIdsAsList.Contains(x.StaffId) && x.WorkingDay >= workingDays.FirstDate.DateTime && x.WorkingDay <= workingDays.LastDate.DateTime)
                                  .ToListAsync(cancellationToken))
                             .Select(x => x.ToDto())
                             .ToList();
        }

        #endregion

        #region [ write time balance entry methods ]

        /// <summary>
        /// Updates the given time balance entry asynchronously.
        /// If there is no time balance entry with the same staff id and day as the one at hand it will
        /// be created.
        /// </summary>
        /// <param name="entry">The time balance entry to update.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public async Task UpdateTimeBalanceEntryAsync(TimeBalanceEntryDto entry, CancellationToken cancellationToken = default)
        {
            // The returned changed entries are discarded here.
            await UpdateTimeBalanceEntriesAsync(new[] { entry }, cancellationToken);
        }

        /// <summary>
        /// Updates the given time balance entries asynchronously.
        /// If there is no time balance entry with a staff id and day that is equal to the one
        /// a respective time balance entry will be created.
        /// </summary>
        /// <param name="entries">The time balance entries to update.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances of <see cref="TimeBalanceEntryDto"/> that contain additional information about the transaction, i.e. the id for the created entries, and that represent the updated time balance entries.</returns>
        public async Task<IEnumerable<TimeBalanceEntryDto>> UpdateTimeBalanceEntriesAsync(IEnumerable<TimeBalanceEntryDto> entries, CancellationToken cancellationToken = default)
        {
            // Only null is rejected here; an empty sequence returns an empty result inside the
            // transaction without touching the database.
            CheckUtils.EnsureNotNull(entries);

            async Task<IEnumerable<TimeBalanceEntryDto>> UpdateTimeBalanceEntries()
            {
                if (entries.Empty())
                {
                    return Enumerable.Empty<TimeBalanceEntryDto>();
                }

                IList<TimeBalanceEntry> newTimeBalanceEntries = new List<TimeBalanceEntry>();
                IList<TimeBalanceEntry> updatedTimeBalanceEntries = new List<TimeBalanceEntry>();
                IList<TimeBalanceEntry> timeBalanceEntriesToDelete = new List<TimeBalanceEntry>();

                // Each staff is handled separately, with one range query per staff.
                foreach (IGrouping<long, TimeBalanceEntryDto> entriesGroupedForStaff in entries.ToLookup(x => x.StaffId))
                {
                    long staffId = entriesGroupedForStaff.Key;

                    // 1. check for number of entries of single staff
                    if (entriesGroupedForStaff.AnyDuplicate(x => x.WorkingDay))
                    {
                        throw new ArgumentException($"cannot persist time balance entries with duplicate working day for staff with id {staffId}");
                    }

                    // 2. split time balance entries for new/updated ones
                    // 2.1 get min/max working days of entries to save
                    Date minWorkingDay = entriesGroupedForStaff.Min(x => x.WorkingDay);
                    // The query covers the whole min..max span. Days in that range that are not in
                    // the input are loaded but left unchanged.
                    Date maxWorkingDay = entriesGroupedForStaff.Max(x => x.WorkingDay);

                    // 2.2 get all existing time balance entries and group them by day
                    IDictionary<DateTime, IEnumerable<TimeBalanceEntry>> existingTimeBalancesGroupedByDay =
                        await Entities.TimeBalanceEntries.Where(timeBalanceEntry => timeBalanceEntry.StaffId == entriesGroupedForStaff.Key &&
                                                                                    timeBalanceEntry.WorkingDay >= minWorkingDay.DateTime &&
                                                                                    timeBalanceEntry.WorkingDay <= maxWorkingDay.DateTime)
                                                      .GroupBy(timeBalanceEntry => timeBalanceEntry.WorkingDay)
                                                      .ToDictionaryAsync<IGrouping<DateTime, TimeBalanceEntry>, DateTime, IEnumerable<TimeBalanceEntry>>(
                                                                         groupedTimeBalanceEntries => groupedTimeBalanceEntries.Key,
                                                                         groupedTimeBalanceEntries => groupedTimeBalanceEntries.ToList(),
                                                                         cancellationToken);

                    // 2.3 actually decide if an entry is new or update because it already exists
                    foreach (TimeBalanceEntryDto entryDto in entriesGroupedForStaff)
                    {
                        DateTime workingDayAsDateTime = entryDto.WorkingDay.DateTime;

                        // The keys are the stored DateTime values, so an input day matches only if
                        // the stored value has exactly the same time part.
                        if (!existingTimeBalancesGroupedByDay.TryGetValue(workingDayAsDateTime, out IEnumerable<TimeBalanceEntry> relevantTimeBalanceEntriesOfStaffAndDay))
                        {
                            relevantTimeBalanceEntriesOfStaffAndDay = Enumerable.Empty<TimeBalanceEntry>();
                        }

                        if (relevantTimeBalanceEntriesOfStaffAndDay.Empty())
                        {
                            // the time balance has not been persisted yet, so we need to add a new entry for it
                            var newEntry = new TimeBalanceEntry(entryDto);
                            newTimeBalanceEntries.Add(newEntry);
                        }
                        else
                        {
                            // The surviving entry is whichever the grouping returned first, as no
                            // ordering is applied.
                            TimeBalanceEntry timeBalanceEntry = relevantTimeBalanceEntriesOfStaffAndDay.First();
                            // update time balance entry on database
                            if (timeBalanceEntry.ImportDto(entryDto))
                            {
                                updatedTimeBalanceEntries.Add(timeBalanceEntry);
                            }
                        }

                        // relevantTimeBalanceEntriesOfStaffAndDay is a materialized list here, so
                        // Count does not query again.
                        if (relevantTimeBalanceEntriesOfStaffAndDay.Count() > 1)
                        {
                            // the time balance has been persisted twice!!
                            // we keep the first and mark the others for delete
                            IEnumerable<TimeBalanceEntry> excessTimeBalanceEntries = relevantTimeBalanceEntriesOfStaffAndDay.Skip(1).ToList();

                            logger.Warn($"the staff with id {staffId} has several persisted time balance entries with the working day " +
                                        $"{workingDayAsDateTime.ToItensoDate()}, the duplicates will be deleted");

                            timeBalanceEntriesToDelete.AddRange(excessTimeBalanceEntries);
                        }
                    }
                }

                // Delete redundant time balance entries.
                if (timeBalanceEntriesToDelete.Any())
                {
                    // Removals go through the change tracker and are applied by the
                    // SaveChangesAsync below together with the updates.
                    Entities.TimeBalanceEntries.RemoveRange(timeBalanceEntriesToDelete);
                }

                // 3. update time balance entries
                // 3.1 save changes of updated entries
                await Entities.SaveChangesAsync(cancellationToken);

                // 3.2 insert new time balance entries
                try
                {
                    // New entries are inserted in batches of up to 50000 rows.
                    await Entities.BulkInsertAsync(newTimeBalanceEntries, 50000, cancellationToken);
                }
                catch (Exception e)
                {
                    // The failure is logged, then each staff is checked for existence so a missing
                    // staff can be reported specifically.
                    logger.Error("could not update time balance entries", e);

                    // check the staff that the time balance entries are for for their existence
                    // and throw a proper exception if some of the staff does not exist!
                    IEnumerable<long> staffIds = entries.Select(x => x.StaffId).ToList();
                    // staffIds may contain repeats, so the same staff can be checked more than
                    // once. The first missing staff ends the loop.
                    foreach (var staffId in staffIds)
                    {
                        try
                        {
                            await Entities.CheckIsStaffExistingAsync(staffId, cancellationToken);
                        }
                        catch (StaffNotFoundException staffNotFoundException)
                        {
                            throw new CouldNotUpdateTimeBalanceEntryException(staffNotFoundException);
                        }
                    }

                    // When all staff exist, the original exception is wrapped instead.
                    throw new CouldNotUpdateTimeBalanceEntryException(e);
                }

                // 3.3 return all changed entries
                return newTimeBalanceEntries.Concat(updatedTimeBalanceEntries)
                                            .Select(x => x.ToDto())
                                            .ToList();
            }

            // Everything above, including the reads, the deletion of duplicates, the updates and
            // the inserts, runs in one ReadCommitted transaction, so any exception rolls back the
            // whole batch.
            TransactionHandlerWrapper transactionHandlerWrapper = GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted);
            return await transactionHandlerWrapper.ExecuteWithTransactionAsync(UpdateTimeBalanceEntries);
        }

        #endregion

        #region [ delete time balance entries methods ]

        /// <summary>
        /// Deletes all time balance entries with a day as specified by the given day from the database.
        /// </summary>
        /// <param name="staffId">The staff id of the time balance entries that should be deleted.</param>
        /// <param name="date">The working day where from on the time balance entries should be deleted.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances of <see cref="TimeBalanceEntryDto"/> that represents all time balance entries which have been deleted.</returns>
        public async Task<IEnumerable<TimeBalanceEntryDto>> DeleteAllTimeBalanceEntriesFromDateOnAsync(long staffId, Date date, CancellationToken cancellationToken = default)
        {
            // The start day is inclusive.
            IQueryable<TimeBalanceEntry> timeBalanceEntriesToDelete =
                Entities.TimeBalanceEntries.Where(x => x.StaffId == staffId && x.WorkingDay >= date.DateTime);

            // The DTOs are captured before removal because the entities are detached once deleted.
            var timeBalanceEntriesToDeleteAsDtos =
                (await timeBalanceEntriesToDelete.ToListAsync(cancellationToken))
                .Select(x => x.ToDto())
                .ToList();

            // RemoveRange enumerates the query again. Entities already loaded by ToListAsync are
            // reused from the context, and SaveChangesAsync runs even when nothing matched.
            Entities.TimeBalanceEntries.RemoveRange(timeBalanceEntriesToDelete);
            await Entities.SaveChangesAsync(cancellationToken);

            return timeBalanceEntriesToDeleteAsDtos;
        }

        /// <summary>
        /// Deletes all time balance entries with a day before the given day from the database.
        /// </summary>
        /// <param name="staffId">The staff id of the time balance entries that should be deleted.</param>
        /// <param name="date">The working day before which all time balance entries should be deleted.
        /// If <see langword="null"/> is specified, all time balance entries of the staff are deleted regardless of their day.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that yields an enumeration of instances on <see cref="TimeBalanceEntryDto"/> that represents all time balance entries which have been deleted.</returns>
        public async Task<IEnumerable<TimeBalanceEntryDto>> DeleteAllTimeBalanceEntriesBeforeDateAsync(long staffId, Date? date, CancellationToken cancellationToken = default)
        {
            IQueryable<TimeBalanceEntry> timeBalanceEntriesToDelete =
                Entities.TimeBalanceEntries.Where(x => x.StaffId == staffId);

            // A null date leaves the query unfiltered, so every entry of the staff is deleted.
            if (date != null)
            {
                var dateAsDateTime = date.Value.DateTime;
                // The date is copied into a local DateTime so the lambda captures a plain value
                // that EF can translate into a parameter.
                timeBalanceEntriesToDelete =
                    timeBalanceEntriesToDelete.Where(timeBalanceEntry => timeBalanceEntry.WorkingDay < dateAsDateTime);
            }

            IEnumerable<TimeBalanceEntry> recordsToDelete = await timeBalanceEntriesToDelete.ToListAsync(cancellationToken);

            IEnumerable<TimeBalanceEntryDto> timeBalanceEntriesToDeleteAsDtos =
                recordsToDelete
                .Select(x => x.ToDto())
                .ToList();

            // SaveChangesAsync is skipped when nothing matched.
            if (recordsToDelete.Any())
            {
                Entities.TimeBalanceEntries.RemoveRange(recordsToDelete);
                await Entities.SaveChangesAsync(cancellationToken);
            }

            return timeBalanceEntriesToDeleteAsDtos;
        }

        #endregion

        #region [ read latest calculated methods ]

        /// <summary>
        /// Gets the latest working day for which the time balance has already been calculated for the given staff id asynchronously.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the latest calculated working day for.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A task that yields the latest working day for which the time balance has already been calculated or <see langword="null"/> if no time balances have been calculated for the staff.</returns>
        public async Task<Date?> GetLatestCalculatedWorkingDayAsync(long staffId, CancellationToken cancellationToken = default)
        {
            TimeBalanceEntryDto latestTimeBalanceEntry = await GetLatestCalculatedTimeBalanceEntryAsync(staffId, cancellationToken);

            // Null when the staff has no entries.
            return latestTimeBalanceEntry?.WorkingDay;
        }

        /// <summary>
        /// Gets the latest working day for which the time balance has already been calculated for each the staff with the given ids asynchronously.
        /// </summary>
        /// <param name="staffIds">The ids of the staff to get the time balance entries to calculate the latest working day for which the time balance has already been calculated.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<IDictionary<long, Date?>> GetLatestCalculatedWorkingDayOfSeveralStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // staffIds is enumerated here and again in the loop below.
            IEnumerable<TimeBalanceEntryDto> latestTimeBalanceEntry = await GetLatestCalculatedTimeBalanceEntryAsync(staffIds, cancellationToken);

            IDictionary<long, Date?> dictionary = new Dictionary<long, Date?>();

            // Every requested id gets a key; staff without entries map to null. Repeated ids
            // overwrite the same key instead of throwing.
            foreach (long staffId in staffIds)
            {
                TimeBalanceEntryDto foundTimeBalanceEntryForStaff =
                    latestTimeBalanceEntry.FirstOrDefault(timeBalanceEntry => timeBalanceEntry.StaffId == staffId);

                dictionary[staffId] = foundTimeBalanceEntryForStaff?.WorkingDay;
            }

            return dictionary;
        }

        /// <summary>
        /// Gets the latest working day for which the time balance has already been calculated for all the staff asynchronously.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<IDictionary<long, Date?>> GetLatestCalculatedWorkingDaysOfAllStaffAsync(CancellationToken cancellationToken = default)
        {
            // Covers every staff that has entries, active or not.
            IDictionary<long, Date?> dictionary = await Entities.TimeBalanceEntries.AsNoTracking()
                                                 .GroupBy(x => x.StaffId)
                                                 .ToDictionaryAsync(x => x.Key, x => (Date?)x.Max(timeBalanceEntry => timeBalanceEntry.WorkingDay).ToItensoDate(), cancellationToken);

            IEnumerable<long> idsOfStaffWithCalculatedTimeBalances = dictionary.Keys;

            // we need to add those staff manually that do not have a time balance yet!
            foreach (long staffId in Entities.Staff.Where(x => x.IsActive).Select(x => x.Id).ToArray().Except(idsOfStaffWithCalculatedTimeBalances))
            {
                // Add cannot collide, because Except has already removed existing keys.
                dictionary.Add(staffId, null);
            }

            return dictionary;
        }

        /// <summary>
        /// Gets the time balance entries for which the time balance has already been calculated latest for the given staff ids asynchronously.
        /// </summary>
        /// <param name="staffIds">The ids of the staff to get the time balance entries to calculate the latest working day for which the time balance has already been calculated.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<IEnumerable<TimeBalanceEntryDto>> GetLatestCalculatedTimeBalanceEntryAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds);

            // Per staff, this takes an entry whose day equals the group's maximum. At most one DTO
            // is returned per staff, and staff without entries are absent from the result.
            return (await Entities.TimeBalanceEntries.AsNoTracking()
                                  .Where(timeBalanceEntryEntity => staffIds.Contains(timeBalanceEntryEntity.StaffId))
                                  .GroupBy(timeBalanceEntryEntity => timeBalanceEntryEntity.StaffId)
                                  .Select(groupedTimeBalanceEntries => groupedTimeBalanceEntries
                                                                           .FirstOrDefault(latest => latest.WorkingDay ==
                                                                                                     groupedTimeBalanceEntries.Max(x => x.WorkingDay)))
                                  .ToListAsync(cancellationToken))
                            .Select(timeBalanceEntryEntity => timeBalanceEntryEntity.ToDto())
                            .ToList();
        }

        /// <summary>
        /// Gets the time balance entry for which the time balance has already been calculated for the given staff id asynchronously.
        /// </summary>
        /// <param name="staffId">The id of the staff to get the time balance entries to calculate the latest working day for which the time balance has already been calculated.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<TimeBalanceEntryDto> GetLatestCalculatedTimeBalanceEntryAsync(long staffId, CancellationToken cancellationToken = default)
        {
            return (await GetLatestCalculatedTimeBalanceEntryAsync(staffId.ToEnumerable(), cancellationToken))
                   .FirstOrDefault();
        }

        #endregion
    }
}
