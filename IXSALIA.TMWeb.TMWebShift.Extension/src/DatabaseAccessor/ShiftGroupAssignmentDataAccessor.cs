/*
 * Reads and writes shift group assignment rows through Entity Framework. Each row ties a staff
 * member and a shift schedule to a shift group from a start date. Queries start from GetQueryable,
 * which can eager-load ShiftGroup and Staff and can switch off change tracking; GetEntityAsync
 * builds on it to fetch one row by id or throw ShiftGroupAssignmentNotFoundException. Read methods
 * map entities to GetShiftGroupAssignmentDto, or to ShiftGroupAssignmentsForStaffAndShiftSchedule
 * objects that key shift group ids by the Itenso date of each assignment start. Create and delete
 * save at once through SaveChangesAsync on the Entities context held by the base class.
 */
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;

namespace IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor
{
    /// <summary>
    /// This accessor enables access to the <see cref="ShiftGroupAssignmentEntity"/> related queries.
    /// </summary>
    public class ShiftGroupAssignmentDataAccessor : BaseDataAccessor, IShiftGroupAssignmentDataAccessor
    {
        /// <summary>
        /// Constructs a <see cref="ShiftGroupAssignmentDataAccessor"/>.
        /// </summary>
        /// <param name="entities">The entities object for database access.</param>
        public ShiftGroupAssignmentDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <inheritdoc />
        public async Task<IEnumerable<GetShiftGroupAssignmentDto>> GetAllForShiftScheduleAndStaffAsync(long shiftScheduleId, long staffId, CancellationToken cancellationToken = default)
        {
            // Filtering and ordering by StartOfAssignment (ascending) run in the database; the DTO
            // constructor runs only on the loaded list, after ToListAsync. No match yields an
            // empty list.
            return (await GetQueryable(includeForeignKeys: true, asNoTracking: true)
                    .Where(entity => entity.StaffId == staffId
                        && entity.ShiftScheduleId == shiftScheduleId)
                    .OrderBy(entity => entity.StartOfAssignment)
                    .ToListAsync(cancellationToken))
                .Select(entity => new GetShiftGroupAssignmentDto(entity)).ToList();
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupAssignmentDto> GetSingleAsync(long id, CancellationToken cancellationToken = default)
        {
            // ShiftGroup and Staff are loaded before the DTO is built. A missing id throws
            // ShiftGroupAssignmentNotFoundException from GetEntityAsync rather than returning
            // null.
            return new GetShiftGroupAssignmentDto(await GetEntityAsync(id, includeForeignKeys: true, asNoTracking: true, cancellationToken: cancellationToken));
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupAssignmentDto> CreateAsync(CreateShiftGroupAssignmentDto createDto, CancellationToken cancellationToken = default)
        {
            // A null createDto is rejected before the context is touched.
            CheckUtils.EnsureNotNull(createDto);

            // Only the DateTime of the Date value is stored as StartOfAssignment.
            var entityToCreate = new ShiftGroupAssignmentEntity()
            {
                StaffId = createDto.StaffId,
                ShiftScheduleId = createDto.ShiftScheduleId,
                ShiftGroupId = createDto.ShiftGroupId,
                StartOfAssignment = createDto.StartOfAssignment.DateTime
            };
            // Add only stages the insert; nothing reaches the database until SaveChangesAsync.
            Entities.ShiftGroupAssignments.Add(entityToCreate);

            // After saving, entityToCreate.Id holds the key from the database, which the reload
            // below relies on.
            await Entities.SaveChangesAsync(cancellationToken);

            // The new row is read back with navigation properties included, so the returned DTO
            // carries ShiftGroup and Staff, not just the ids set above.
            return await GetSingleAsync(id: entityToCreate.Id, cancellationToken: cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GetShiftGroupAssignmentDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default)
        {
            // Tracking must be on here: Remove works only on an entity attached to the context,
            // and a no-tracking result is not attached.
            var entityToDelete = await GetEntityAsync(id: id, includeForeignKeys: true, asNoTracking: false, cancellationToken: cancellationToken);
            // The DTO is built before the delete, so the caller gets the row as it was.
            var resultDto = new GetShiftGroupAssignmentDto(entityToDelete);

            Entities.ShiftGroupAssignments.Remove(entityToDelete);

            await Entities.SaveChangesAsync(cancellationToken);

            return resultDto;
        }

        /// <inheritdoc />
        public async Task<bool> IsAssignmentExistingAsync(long staffId, long shiftScheduleId, Date date, CancellationToken cancellationToken = default)
        {
            // StartOfAssignment is compared for exact equality with date.DateTime, so a stored
            // value with a different time of day does not count as existing.
            return await Entities.ShiftGroupAssignments.AnyAsync(
                entity => entity.StaffId == staffId &&
                          entity.ShiftScheduleId == shiftScheduleId &&
                          entity.StartOfAssignment == date.DateTime,cancellationToken);
        }

        /// <summary>
        /// Uses the same staff, schedule and exact start-date match as IsAssignmentExistingAsync,
        /// but also loads the row with its navigation properties.
        /// </summary>
        public async Task<GetShiftGroupAssignmentDto> GetAssignmentByAttributesAsync(long staffId, long shiftScheduleId, Date date, CancellationToken cancellationToken = default)
        {
            var dateAsDateTime = date.DateTime;

            var matchingEntity =
                await GetQueryable(includeForeignKeys: true, asNoTracking: true)
                    .FirstOrDefaultAsync(shiftGroupAssignmentEntity =>
                        shiftGroupAssignmentEntity.StaffId == staffId &&
                        shiftGroupAssignmentEntity.ShiftScheduleId == shiftScheduleId &&
                        shiftGroupAssignmentEntity.StartOfAssignment == dateAsDateTime, cancellationToken);

            // Unlike GetSingleAsync, no match returns null instead of throwing.
            return matchingEntity != null ? new GetShiftGroupAssignmentDto(matchingEntity) : null;
        }

        /// <inheritdoc />
        public async Task<ShiftGroupAssignmentsForStaffAndShiftSchedule> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(
            long staffId,
            long shiftScheduleId,
            CancellationToken cancellationToken = default)
        {
            // Navigation properties are not needed because only dates and group ids are read.
            // ToDictionary throws ArgumentException if two rows for this staff and schedule
            // convert to the same Itenso date.
            var shiftGroupAssignmentsOfDates = (await GetQueryable(asNoTracking: true)
                .Where(entity => entity.StaffId == staffId
                        && entity.ShiftScheduleId == shiftScheduleId)
                .ToListAsync(cancellationToken)
            ).ToDictionary(
                assignmentEntity => assignmentEntity.StartOfAssignment.ToItensoDate(),
                assignmentEntity => assignmentEntity.ShiftGroupId);

            // Example: rows starting 1 March with group 5 and 1 June with group 7 give the map {1
            // March → 5, 1 June → 7}. Values can be null, as ShiftGroupId is nullable; no rows
            // give an empty map.
            return new ShiftGroupAssignmentsForStaffAndShiftSchedule(staffId, shiftScheduleId, shiftGroupAssignmentsOfDates);
        }

        public async Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(IEnumerable<long> staffIds, IEnumerable<long> shiftScheduleIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            // All three arguments must be non-null.
            CheckUtils.EnsureNotNull(staffIds, shiftScheduleIds, workingDays);

            // Only an upper bound applies: rows starting after workingDays.LastDate are dropped,
            // while earlier ones are kept, even those before the frame's first date. The Contains
            // calls act as set-membership filters on staff and schedule ids.
            var allAssignmentEntities = await GetQueryable(asNoTracking: true)
                .Where(entity => entity.StartOfAssignment <= workingDays.LastDate.DateTime)
                .Where(entity => staffIds.Contains(entity.StaffId) && shiftScheduleIds.Contains(entity.ShiftScheduleId))
                .ToListAsync(cancellationToken);

            IList<ShiftGroupAssignmentsForStaffAndShiftSchedule> allShiftGroupAssignments = new List<ShiftGroupAssignmentsForStaffAndShiftSchedule>();

            // Rows are grouped by staff, then by schedule, so a staff and schedule pair without
            // rows gets no entry. The result can hold fewer entries than staffIds times
            // shiftScheduleIds.
            foreach (var assignmentsOfStaff in allAssignmentEntities.ToLookup(entity => entity.StaffId))
            {
                var staffId = assignmentsOfStaff.Key;

                foreach (var assignmentsForStaffAndShiftSchedule in assignmentsOfStaff.ToLookup(entity => entity.ShiftScheduleId))
                {
                    var shiftScheduleId = assignmentsForStaffAndShiftSchedule.Key;

                    // Same duplicate-date rule as above: two rows in one group with the same
                    // converted date throw ArgumentException.
                    var shiftGroupAssignmentsOfDates =
                        assignmentsForStaffAndShiftSchedule.ToDictionary(
                            assignmentEntity => assignmentEntity.StartOfAssignment.ToItensoDate(),
                            assignmentEntity => assignmentEntity.ShiftGroupId);

                    allShiftGroupAssignments.Add(
                        new ShiftGroupAssignmentsForStaffAndShiftSchedule(
                            staffId,
                            shiftScheduleId,
                            shiftGroupAssignmentsOfDates));
                }
            }

            return allShiftGroupAssignments;
        }

        public async Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(long shiftScheduleId, IDateFrame workingDays = null, CancellationToken cancellationToken = default)
        {
            // The join keeps only assignments whose staff member is active and projects back to
            // the assignment entity, so inactive staff drop out of the result.
            var query = GetQueryable(asNoTracking: true).Where(entity => entity.ShiftScheduleId == shiftScheduleId)
                .Join(Entities.Staff.Where(staffEntity => staffEntity.IsActive),
                    shiftGroupAssignmentEntity => shiftGroupAssignmentEntity.StaffId,
                    staffEntity => staffEntity.Id,
                    (shiftGroupAssignmentEntity, staffEntity) => shiftGroupAssignmentEntity);
            // With no working days given, assignments of all dates are returned.
            if(workingDays != null)
            {
                query = query.Where(entity => entity.StartOfAssignment <= workingDays.LastDate.DateTime);
            }

            var allAssignmentEntities = await query.ToListAsync(cancellationToken);

            IList<ShiftGroupAssignmentsForStaffAndShiftSchedule> allShiftGroupAssignments = new List<ShiftGroupAssignmentsForStaffAndShiftSchedule>();

            // One entry per active staff member; the schedule id comes from the parameter, since
            // every row already matches it.
            foreach (var assignmentsOfStaff in allAssignmentEntities.ToLookup(entity => entity.StaffId))
            {
                var staffId = assignmentsOfStaff.Key;

                var shiftGroupAssignmentsOfDates =
                    assignmentsOfStaff.ToDictionary(
                        assignmentEntity => assignmentEntity.StartOfAssignment.ToItensoDate(),
                        assignmentEntity => assignmentEntity.ShiftGroupId);

                allShiftGroupAssignments.Add(
                    new ShiftGroupAssignmentsForStaffAndShiftSchedule(
                        staffId,
                        shiftScheduleId,
                        shiftGroupAssignmentsOfDates));
            }
            return allShiftGroupAssignments;
        }

        /// <summary>
        /// For each active staff member whose assignments in this schedule point to a shift group
        /// of the given sequence definition, returns the earliest start date among those
        /// assignments. Rows with a null ShiftGroupId are excluded. Example: staff 3 with matching
        /// rows from 1 Feb and 1 Apr maps to 3 → 1 Feb. Grouping and Min run in the database; the
        /// conversion to Itenso dates happens afterwards in memory.
        /// </summary>
        public async Task<IDictionary<long, Date>> GetAssignedStaffWithFirstDateOfAssignmentForShiftSequenceDefinitionAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default)
        {
            return (await Entities.ShiftGroupAssignments.AsNoTracking()
                .Include(shiftGroupAssignmentEntity => shiftGroupAssignmentEntity.Staff)
                .Include(shiftGroupAssignmentEntity => shiftGroupAssignmentEntity.ShiftGroup)
                .Where(shiftGroupAssignmentEntity =>
                    shiftGroupAssignmentEntity.ShiftScheduleId == shiftScheduleId &&
                    shiftGroupAssignmentEntity.ShiftGroupId != null &&
                    shiftGroupAssignmentEntity.ShiftGroup.ShiftSequenceDefinitionId == shiftSequenceDefinitionId &&
                    shiftGroupAssignmentEntity.Staff.IsActive)
                .GroupBy(shiftGroupAssignmentEntity => shiftGroupAssignmentEntity.StaffId)
                .ToDictionaryAsync(groupedEntities => groupedEntities.Key, groupedEntities => groupedEntities.Min(shiftGroupAssignmentEntity => shiftGroupAssignmentEntity.StartOfAssignment), cancellationToken))
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToItensoDate());
        }

        /// <summary>
        /// Reads the Contracts set, not assignments: returns the ids of contracts whose
        /// ShiftScheduleId equals the given id, or an empty list.
        /// </summary>
        public async Task<IEnumerable<long>> GetContractsWithShiftScheduleAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return await Entities.Contracts.AsNoTracking()
                .Where(contractEntity => contractEntity.ShiftScheduleId == shiftScheduleId)
                .Select(contractEntity => contractEntity.Id)
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Returns a specific entity with the corresponding <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The assignment with matching id.</param>
        /// <param name="includeForeignKeys">Include navigation properties for foreign keys.</param>
        /// <param name="asNoTracking">True means the query will not include change tracking, which means the underlying
        /// object can't be updated. ALWAYS END WITH ToList().</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        private async Task<ShiftGroupAssignmentEntity> GetEntityAsync(long id, bool includeForeignKeys, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            var singleResultEntity = await GetQueryable(includeForeignKeys: includeForeignKeys, asNoTracking: asNoTracking)
                .FirstOrDefaultAsync(x => x.Id == id, cancellationToken);

            // No row with this id throws ShiftGroupAssignmentNotFoundException carrying the id, so
            // callers never get null.
            if (singleResultEntity == null)
            {
                throw new ShiftGroupAssignmentNotFoundException(id);
            }

            return singleResultEntity;
        }

        /// <summary>
        /// Shared starting point for the queries above. With the defaults it returns a tracked
        /// query without navigation properties; Include is applied before AsNoTracking when both
        /// are requested.
        /// </summary>
        private IQueryable<ShiftGroupAssignmentEntity> GetQueryable(bool includeForeignKeys = false, bool asNoTracking = false)
        {
            var query = Entities.ShiftGroupAssignments.AsQueryable();

            if (includeForeignKeys)
            {
                query = query
                    .Include(entity => entity.ShiftGroup)
                    .Include(entity => entity.Staff);
            }

            if (asNoTracking)
            {
                // Entities from a no-tracking query are not attached to the context, so edits to
                // them are not saved and they cannot be passed to Remove. This is why
                // DeleteSingleAsync asks for tracking.
                query = query.AsNoTracking();
            }
            return query;
        }
    }
}
