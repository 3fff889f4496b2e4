/*
 * Reads and writes time bookings in the entity context and hands callers DTOs built with
 * ToTimeBookingDto. Filtered reads go through GetTimeBookingsAsQueryable, which builds an
 * untracked query from a staff filter, a half-open time window and a deletion-state filter. Each
 * edit loads a tracked entity through GetTimeBookingAsEntityAsync, changes one or more fields and
 * saves. If the save fails, most edits run existence checks before rethrowing. Bulk creation first
 * removes bookings whose staff does not exist and logs those ids. All members share the context
 * reached through Entities, so edits depend on the entity loaded in the same call still being
 * tracked.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDatabaseAccessor.Util;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.Util;
using IXSALIA.TMWeb.TMWebException.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Utils;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Deletion is a soft flag (IsDeleted), so most reads take a
    /// TimeBookingDeletionStateForFiltering that decides whether flagged rows are hidden, returned
    /// alone, or mixed in.
    /// </summary>
    public class TimeBookingDataAccessor : BaseDataAccessor, ITimeBookingDataAccessor
    {
        /// <summary>
        /// Used only to warn about staff ids that bulk creation skips.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeBookingDataAccessor>();


        /// <summary>
        /// The context goes to the base class, and every query and save below reaches it through
        /// Entities.
        /// </summary>
        public TimeBookingDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Unlike CreateTimeBookingsAsync, nothing here filters out unknown staff ids.
        /// SingleOrDefault yields null when no staff matches and throws when more than one does.
        /// </summary>
        public async Task<TimeBookingDto> CreateTimeBookingAsync(CreateTimeBookingDto timeBooking, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBooking);

            var timeBookingToAdd = new TimeBooking(timeBooking)
            {
                Staff = Entities.Staff.SingleOrDefault(x => x.Id == timeBooking.StaffId)
            };

            var addedTimeBooking = Entities.TimeBooking.Add(timeBookingToAdd);
            await Entities.SaveChangesAsync(cancellationToken: cancellationToken);
            // The DTO is built from the added entity after the save has completed.
            return addedTimeBooking.ToTimeBookingDto();
        }
        /// <summary>
        /// Works in three steps: drop bookings of nonexistent staff, load the remaining staff in
        /// one query, then bulk insert. Example: bookings for staff 1, 1, 2 and 9, where 9 does not
        /// exist, produce a warning for 9 and three inserted bookings.
        /// </summary>
        public async Task<IEnumerable<TimeBookingDto>> CreateTimeBookingsAsync(IEnumerable<CreateTimeBookingDto> timeBookings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookings);
            IEnumerable<CreateTimeBookingDto> relevantTimeBookings = await GetRelevantTimeBookingsForCreationAsync(timeBookings, cancellationToken);

            // ToList materialises the distinct ids once, so the join below and later enumerations
            // do not recompute them.
            IEnumerable<long> staffIds = relevantTimeBookings.Select(x => x.StaffId).Distinct().ToList();
            // Joining the table with the in-memory id list loads every needed staff row in a
            // single query instead of one lookup per booking.
            IEnumerable<TMWebEntityModel.StaffManagement.Staff> staffEntities = Entities.Staff.Join(staffIds, staff => staff.Id, staffId => staffId, (staff, staffId) => staff).ToList();
            // Single cannot fail on a missing staff here, because the relevant bookings were
            // already restricted to staff ids confirmed to exist.
            IEnumerable<TimeBooking> timeBookingsToAdd = relevantTimeBookings.Select(x => new TimeBooking(x) { Staff = staffEntities.Single(staffEntity => staffEntity.Id == x.StaffId) }).ToList();

            await Entities.BulkInsertAsync(timeBookingsToAdd, 50000, cancellationToken);
            // The returned DTOs are built from the entities created in memory above, not from rows
            // read back from the database.
            return timeBookingsToAdd.Select(x => x.ToTimeBookingDto()).ToList();
        }
        /// <summary>
        /// Runs one existence query per distinct staff id, so N distinct ids cost N round trips.
        /// Bookings for missing staff are dropped without an exception, and empty input gives an
        /// empty list.
        /// </summary>
        private async Task<IEnumerable<CreateTimeBookingDto>> GetRelevantTimeBookingsForCreationAsync(IEnumerable<CreateTimeBookingDto> timeBookings, CancellationToken cancellationToken = default)
        {
            IEnumerable<long> staffIds = timeBookings.Select(x => x.StaffId).Distinct().ToList();

            IList<long> idsOfExistingStaff = new List<long>();
            foreach (long staffId in staffIds)
            {
                if (await Entities.IsStaffExistingAsync(staffId, cancellationToken))
                {
                    idsOfExistingStaff.Add(staffId);
                }
                else
                {
                    logger.Warn($"cannot create time bookings for staff with id {staffId}, it is not existing");
                }
            }

            // The original order of the input bookings is kept, and only the existence test is
            // applied.
            return timeBookings.Where(x => idsOfExistingStaff.Contains(x.StaffId)).ToList();
        }

        public async Task<TimeBookingDto> GetTimeBookingAsync(long id, CancellationToken cancellationToken = default)
        {
            // The helper throws TimeBookingNotFoundException for an unknown id. The read is
            // untracked because nothing is saved afterwards.
            TimeBooking timeBooking = await GetTimeBookingAsEntityAsync(id, true, cancellationToken);
            return timeBooking?.ToTimeBookingDto();
        }
        /// <summary>
        /// Applies no deletion filter, so soft-deleted bookings are returned as well. Unknown ids
        /// are simply absent from the result, and with no OrderBy the order is whatever the
        /// database returns.
        /// </summary>
        public async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsByIdsAsync(IEnumerable<long> ids, CancellationToken cancellationToken = default)
        {
            var timeBookingEntities = await Entities.TimeBooking.AsNoTracking().Include(timeBookingEntity => timeBookingEntity.Staff).Where(timeBookingEntity => ids.Contains(timeBookingEntity.Id)).ToListAsync(cancellationToken);
            return timeBookingEntities.Select(timeBookingEntity => timeBookingEntity.ToTimeBookingDto()).ToList();
        }
        /// <summary>
        /// With both filters left null, this returns every non-deleted booking of every staff
        /// member. Staff is included because the DTO conversion may need it.
        /// </summary>
        public async Task<IEnumerable<TimeBookingDto>> GetTimeBookingsAsync(ITimeFrame interval = null, IEnumerable<long> staffIds = null, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default)
        {
            IQueryable<TimeBooking> timeBookingEntities = GetTimeBookingsAsQueryable(interval, staffIds, deletionState, true);
            List<TimeBooking> rawResult = await timeBookingEntities.ToListAsync(cancellationToken);

            return rawResult.Select(x => x.ToTimeBookingDto()).ToList();
        }
        public async Task<IEnumerable<CalculationTimeBookingDto>> GetCalculationTimeBookingsAsync(ITimeFrame interval = null, IEnumerable<long> staffIds = null, CancellationToken cancellationToken = default)
        {
            // This guard is required because GetTimeBookingsAsQueryable treats an empty id list as
            // no filter. Without it, an empty list would return the bookings of all staff instead
            // of none.
            if (staffIds != null && staffIds.Empty())
            {
                return Enumerable.Empty<CalculationTimeBookingDto>();
            }

            IQueryable<TimeBooking> timeBookingEntities = GetTimeBookingsAsQueryable(interval, staffIds);
            // Projecting to five columns keeps the query from loading whole entities or their
            // staff.
            var rawResult = await timeBookingEntities.Select(timeBookingEntity => new
            {
                StaffId = timeBookingEntity.StaffId,
                BookingType = timeBookingEntity.BookingType,
                RelevantTimestamp = timeBookingEntity.RelevantTimestamp,
                Origin = timeBookingEntity.Origin,
                IsSupplemented = timeBookingEntity.IsSupplemented
            }).ToListAsync(cancellationToken);
            // The timestamp conversion runs in memory, after ToListAsync has already materialised
            // the raw rows.
            return rawResult.Select(timeBooking => new CalculationTimeBookingDto
            {
                StaffId = timeBooking.StaffId,
                BookingType = timeBooking.BookingType,
                CalculationTimestamp = TimestampCalculationUtils.ToCalculationTimestamp(timeBooking.RelevantTimestamp),
                Origin = timeBooking.Origin,
                IsSupplemented = timeBooking.IsSupplemented
            }).ToList();
        }

        public async Task<bool> AreTimeBookingsInIntervalAvailableAsync(long staffId, ITimeFrame interval, CancellationToken cancellationToken = default)
        {
            // The interval instance itself is used as the key, so the lookup finds the entry that
            // the loop below stored.
            IDictionary<ITimeFrame, bool> intervalsWithAvailability = await AreTimeBookingsInIntervalsAvailableAsync(staffId, new List<ITimeFrame> { interval }, cancellationToken);

            return intervalsWithAvailability[interval];
        }
        /// <summary>
        /// Runs one full GetTimeBookingsAsync query per interval, with staff included, only to test
        /// Any. Intervals that compare equal share one dictionary entry, and the last result
        /// written wins. Each interval must be start-closed and end-open, otherwise the helper
        /// throws ArgumentException.
        /// </summary>
        public async Task<IDictionary<ITimeFrame, bool>> AreTimeBookingsInIntervalsAvailableAsync(long staffId, IEnumerable<ITimeFrame> intervals, CancellationToken cancellationToken = default)
        {
            IDictionary<ITimeFrame, bool> result = new Dictionary<ITimeFrame, bool>();
            foreach (ITimeFrame timeFrame in intervals)
            {
                bool isAvailable = (await GetTimeBookingsAsync(timeFrame, staffId.ToEnumerable(), TimeBookingDeletionStateForFiltering.NotDeleted, cancellationToken)).Any();
                result[timeFrame] = isAvailable;
            }

            return result;
        }

        /// <summary>
        /// For each active staff member, returns up to maximalAmount non-deleted bookings strictly
        /// before timestamp, newest first within each group. Example: with a limit of 2, bookings
        /// at 08:00, 12:00 and 16:00, and a timestamp of 15:00, the result is 12:00 and 08:00. The
        /// order across staff members is not fixed.
        /// </summary>
        public async Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfAllStaffAsync(DateTime timestamp, int maximalAmount, CancellationToken cancellationToken = default)
        {
            IQueryable<TimeBooking> queryable = Entities.TimeBooking.Include(timeBookingEntity => timeBookingEntity.Staff).AsNoTracking();
            var timeBookingEntities = await queryable.Where(timeBookingEntity => !timeBookingEntity.IsDeleted && timeBookingEntity.RelevantTimestamp < timestamp && timeBookingEntity.Staff.IsActive)
                                                     .GroupBy(timeBookingEntity => timeBookingEntity.StaffId)
                                                     .SelectMany(groupedTimeBookingEntities => groupedTimeBookingEntities.OrderByDescending(timeBookingEntity => timeBookingEntity.RelevantTimestamp).Take(maximalAmount))
                                                     .ToListAsync(cancellationToken);

            return timeBookingEntities.Select(timeBookingEntity => timeBookingEntity.ToTimeBookingDto()).ToList();
        }

        /// <summary>
        /// This is an exact match on staff, timestamp, type and origin with no deletion filter, so
        /// a soft-deleted booking also counts as present.
        /// </summary>
        public Task<bool> IsTimeBookingAvailableAsync(long staffId, DateTimeOffset relevantTimestamp, BookingType bookingType, BookingOriginType origin, CancellationToken cancellationToken = default)
        {
            return Entities.TimeBooking.AnyAsync(timeBookingEntity => timeBookingEntity.StaffId == staffId
                                                                      && timeBookingEntity.RelevantTimestamp == relevantTimestamp
                                                                      && timeBookingEntity.BookingType == bookingType
                                                                      && timeBookingEntity.Origin == origin, cancellationToken);
        }

        /// <summary>
        /// Returns the newest bookings of one staff member first, at most limit of them, all
        /// strictly before timestamp. A booking exactly at timestamp is excluded. Staff is not
        /// included.
        /// </summary>
        public async Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfStaffBeforeTimestampAsync(long staffId, DateTimeOffset timestamp, int limit, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default)
        {
            IQueryable<TimeBooking> queryableTimeBookings = Entities.TimeBooking.AsNoTracking().Where(entity => entity.StaffId == staffId && entity.RelevantTimestamp < timestamp);

            switch (deletionState)
            {
                case TimeBookingDeletionStateForFiltering.NotDeleted:
                    queryableTimeBookings = queryableTimeBookings.Where(entity => !entity.IsDeleted);
                    break;
                case TimeBookingDeletionStateForFiltering.Deleted:
                    queryableTimeBookings = queryableTimeBookings.Where(entity => entity.IsDeleted);
                    break;
                case TimeBookingDeletionStateForFiltering.Ignored:
                    break;
                default:
                    // An enum value outside the three handled states fails here, before any query
                    // runs.
                    throw new NotSupportedException($"not supported {deletionState}");
            }

            var timeBookingEntities = await queryableTimeBookings.OrderByDescending(entity => entity.RelevantTimestamp).Take(limit).ToListAsync(cancellationToken);

            return timeBookingEntities.Select(entity => entity.ToTimeBookingDto()).ToList();
        }

        /// <summary>
        /// Edits pass false so the returned entity is tracked and its field changes are written by
        /// SaveChangesAsync. Reads pass true. A missing id throws instead of returning null.
        /// </summary>
        private async Task<TimeBooking> GetTimeBookingAsEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            IQueryable<TimeBooking> set = Entities.TimeBooking;
            if (asNoTracking)
            {
                set = set.AsNoTracking();
            }

            TimeBooking timeBooking = await set.FirstOrDefaultAsync(x => x.Id == id, cancellationToken);
            if (timeBooking == null)
            {
                throw new TimeBookingNotFoundException(id);
            }

            return timeBooking;
        }
        /// <summary>
        /// Each filter applies only when its argument is set. A null or empty staff list means all
        /// staff, which is why GetCalculationTimeBookingsAsync handles an empty list itself.
        /// </summary>
        private IQueryable<TimeBooking> GetTimeBookingsAsQueryable(
            ITimeFrame interval = null,
            IEnumerable<long> staffIds = null,
            TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted,
            bool isIncludingStaff = false
        )
        {
            IQueryable<TimeBooking> queryable = Entities.TimeBooking.AsNoTracking();
            if (isIncludingStaff)
            {
                queryable = queryable.Include(tb => tb.Staff);
            }

            if (staffIds != null && staffIds.Any())
            {
                queryable = queryable.Where(x => staffIds.Contains(x.StaffId));
            }
            // An interval reported by IsNever adds no time filter, so it matches the same rows as
            // passing no interval.
            if (interval != null && !interval.IsNever())
            {
                // Only start-closed, end-open intervals are accepted, because the Where below uses
                // >= for the start and < for the end.
                if (interval.StartEdge != Itenso.TimePeriod.IntervalEdge.Closed || interval.EndEdge != Itenso.TimePeriod.IntervalEdge.Open)
                {
                    throw new ArgumentException("the interval must be half open interval (start closed, end open)");
                }

                // Both edges go through TimeZoneProvider so they compare against RelevantTimestamp
                // as DateTimeOffset values.
                var intervalStartAsDateTimeOffset = TimeZoneProvider.GetDateTimeOffset(interval.StartInterval);
                var intervalEndAsDateTimeOffset = TimeZoneProvider.GetDateTimeOffset(interval.EndInterval);

                // Example: the interval [08:00, 12:00) matches bookings at 08:00 and 11:59, but
                // not one at 12:00, which belongs to the next interval.
                queryable = queryable.Where(x => x.RelevantTimestamp >= intervalStartAsDateTimeOffset && x.RelevantTimestamp < intervalEndAsDateTimeOffset);
            }

            switch (deletionState)
            {
                case TimeBookingDeletionStateForFiltering.NotDeleted:
                    queryable = queryable.Where(x => !x.IsDeleted);
                    break;
                case TimeBookingDeletionStateForFiltering.Deleted:
                    queryable = queryable.Where(x => x.IsDeleted);
                    break;
                case TimeBookingDeletionStateForFiltering.Ignored:
                    break;
                default:
                    throw new NotSupportedException();
            }

            return queryable;
        }

        /// <summary>
        /// ImportEditTimeBookingDto copies the edited values onto the tracked entity, so the save
        /// writes them. If the save fails, the two checks run first. If either check throws, its
        /// exception replaces the original one. Otherwise the bare throw rethrows the original with
        /// its stack trace intact.
        /// </summary>
        public async Task<TimeBookingDto> EditTimeBookingAsync(EditTimeBookingDto timeBookingToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookingToEdit);
            TimeBooking entityTimeBookingToEdit = await GetTimeBookingAsEntityAsync(timeBookingToEdit.Id, false, cancellationToken);

            entityTimeBookingToEdit.ImportEditTimeBookingDto(timeBookingToEdit);
            try
            {
                await Entities.SaveChangesAsync(cancellationToken: cancellationToken);
            }
            catch
            {
                await Entities.CheckIsTimeBookingExistingAsync(timeBookingToEdit.Id, cancellationToken);
                await Entities.CheckIsStaffExistingAsync(timeBookingToEdit.StaffId, cancellationToken);
                throw;
            }

            return entityTimeBookingToEdit.ToTimeBookingDto();
        }

        /// <summary>
        /// Unlike the other edits, this has no catch, so any save failure reaches the caller
        /// unchanged.
        /// </summary>
        public async Task<TimeBookingDto> EditBookingTypeOfTimeBookingAsync(long timeBookingId, BookingType bookingType, CancellationToken cancellationToken = default)
        {
            TimeBooking entityTimeBookingToEdit = await GetTimeBookingAsEntityAsync(timeBookingId, false, cancellationToken);

            entityTimeBookingToEdit.BookingType = bookingType;
            await Entities.SaveChangesAsync(cancellationToken: cancellationToken);

            return entityTimeBookingToEdit.ToTimeBookingDto();
        }

        /// <summary>
        /// Follows the same load, set, save pattern as the other flag setters. On a failed save,
        /// only the booking's existence is checked before rethrowing.
        /// </summary>
        public async Task<TimeBookingDto> SetIsTimeBookingIsSupplementedAsync(long timeBookingId, bool isSupplemented, CancellationToken cancellationToken = default)
        {
            TimeBooking timeBookingToEdit = await GetTimeBookingAsEntityAsync(timeBookingId, false, cancellationToken);

            timeBookingToEdit.IsSupplemented = isSupplemented;
            try
            {
                await Entities.SaveChangesAsync(cancellationToken: cancellationToken);
            }
            catch
            {
                await Entities.CheckIsTimeBookingExistingAsync(timeBookingId, cancellationToken);
                throw;
            }

            return timeBookingToEdit.ToTimeBookingDto();
        }
        /// <summary>
        /// Sets only IsEdited, using the same failure handling as
        /// SetIsTimeBookingIsSupplementedAsync.
        /// </summary>
        public async Task<TimeBookingDto> SetIsTimeBookingIsEditedAsync(long timeBookingId, bool isEdited, CancellationToken cancellationToken = default)
        {
            TimeBooking timeBookingToEdit = await GetTimeBookingAsEntityAsync(timeBookingId, false, cancellationToken);

            timeBookingToEdit.IsEdited = isEdited;
            try
            {
                await Entities.SaveChangesAsync(cancellationToken: cancellationToken);
            }
            catch
            {
                await Entities.CheckIsTimeBookingExistingAsync(timeBookingId, cancellationToken);
                throw;
            }

            return timeBookingToEdit.ToTimeBookingDto();
        }
        /// <summary>
        /// This is the soft delete. The row stays in the table, and reads that use NotDeleted stop
        /// returning it. Passing false restores it.
        /// </summary>
        public async Task<TimeBookingDto> SetIsTimeBookingIsDeletedAsync(long timeBookingId, bool isDeleted, CancellationToken cancellationToken = default)
        {
            TimeBooking timeBookingToEdit = await GetTimeBookingAsEntityAsync(timeBookingId, false, cancellationToken);

            timeBookingToEdit.IsDeleted = isDeleted;
            try
            {
                await Entities.SaveChangesAsync(cancellationToken: cancellationToken);
            }
            catch
            {
                await Entities.CheckIsTimeBookingExistingAsync(timeBookingId, cancellationToken);
                throw;
            }

            return timeBookingToEdit.ToTimeBookingDto();
        }
        /// <summary>
        /// Sets only IsStaffCreatorOfBooking. A failed save checks the booking's existence and then
        /// rethrows.
        /// </summary>
        public async Task<TimeBookingDto> SetIsTimeBookingIsStaffCreatorOfBookingAsync(long timeBookingId, bool isStaffCreatorOfBooking, CancellationToken cancellationToken = default)
        {
            TimeBooking timeBookingToEdit = await GetTimeBookingAsEntityAsync(timeBookingId, false, cancellationToken);

            timeBookingToEdit.IsStaffCreatorOfBooking = isStaffCreatorOfBooking;
            try
            {
                await Entities.SaveChangesAsync(cancellationToken: cancellationToken);
            }
            catch
            {
                await Entities.CheckIsTimeBookingExistingAsync(timeBookingId, cancellationToken);
                throw;
            }

            return timeBookingToEdit.ToTimeBookingDto();
        }
    }
}
