/*
 * Reads, creates and deletes staff members' holiday region assignments through the shared
 * TMWebEntities context and returns them as DTOs. Lookups of a single assignment go through
 * GetAssignmentEntityAsync, which throws a not-found exception for an unknown id instead of
 * returning null. Queries built by GetQueryable choose whether the holiday region is eager-loaded
 * and whether the context tracks the results. Create and delete call SaveChangesAsync at once.
 * GetRelevantAssignmentsAsync and GetAssignedStaffAsync query the set directly to pick out, per
 * staff member, the assignments that matter for a date frame or the earliest assignment to given
 * regions.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Holiday
{
    /// <summary>
    /// Accesses the tables for holiday regions' assignments to staff in the TMWeb data base.
    /// </summary>
    public class HolidayRegionAssignmentDataAccessor : BaseDataAccessor,
                                                       IHolidayRegionAssignmentDataAccessor
    {
        /// <summary>
        /// The context goes to the base class and is reached as Entities by every method here; each
        /// writing method saves its own changes before returning.
        /// </summary>
        public HolidayRegionAssignmentDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <inheritdoc />
        public async Task<IEnumerable<HolidayRegionAssignmentToStaffDto>>
            GetAllAssignmentsForStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Loads the staff member's assignments untracked and with their holiday regions so
            // ToDto can read the region; an unknown staff id gives an empty list, not an
            // exception.
            List<HolidayRegionAssignmentToStaffEntity> assignmentEntities =
                await GetQueryable(isIncludingHolidayRegions: true, asNoTracking: true)
                              .Where(entity => entity.StaffId == staffId)
                              .ToListAsync(cancellationToken);

            return assignmentEntities.Select(entity => entity.ToDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<HolidayRegionAssignmentToStaffDto> GetAssignmentAsync(long assignmentId,
                                                                                CancellationToken cancellationToken =
                                                                                    default)
        {
            // GetAssignmentEntityAsync throws HolidayRegionAssignmentToStaffNotFoundException when
            // no row has this id, so ToDto is never called on null.
            HolidayRegionAssignmentToStaffEntity assignmentEntity =
                await GetAssignmentEntityAsync(assignmentId, isIncludingHolidayRegions: true, asNoTracking: true,
                    cancellationToken);

            return assignmentEntity.ToDto();
        }

        /// <inheritdoc />
        public async Task<HolidayRegionAssignmentToStaffDto> CreateAssignmentAsync(
            CreateHolidayRegionAssignmentToStaffDto createDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);

            var entityToCreate = new HolidayRegionAssignmentToStaffEntity(createDto);

            Entities.HolidayRegionAssignmentsToStaff.Add(entityToCreate);

            // The Id of the new entity is read only after this save, so it refers to the stored
            // row.
            await Entities.SaveChangesAsync(cancellationToken);

            // Reads the row back untracked and with its holiday region loaded, so the returned DTO
            // matches what GetAssignmentAsync gives for the same id rather than the bare entity
            // just added.
            return await GetAssignmentAsync(entityToCreate.Id, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<HolidayRegionAssignmentToStaffDto> DeleteAssignmentAsync(long assignmentId,
                                                                                   CancellationToken cancellationToken =
                                                                                       default)
        {
            // Loaded with tracking so that Remove below acts on an entity the context already
            // knows.
            HolidayRegionAssignmentToStaffEntity assignmentEntity =
                await GetAssignmentEntityAsync(assignmentId, isIncludingHolidayRegions: true, asNoTracking: false,
                    cancellationToken);

            // The DTO is built before removal and saving, since the entity is no longer stored
            // afterwards.
            HolidayRegionAssignmentToStaffDto deletedAssignment = assignmentEntity.ToDto();

            Entities.HolidayRegionAssignmentsToStaff.Remove(assignmentEntity);

            await Entities.SaveChangesAsync(cancellationToken);

            return deletedAssignment;
        }

        /// <inheritdoc />
        public Task<bool>
            IsAssignmentExistingForStaffAndStartingDateAsync(long staffId, Date start,
                                                             CancellationToken cancellationToken = default)
        {
            IQueryable<HolidayRegionAssignmentToStaffEntity> queryable = GetQueryable(isIncludingHolidayRegions: false,
                asNoTracking: true);
            // Matches only an exactly equal start value for this staff member; the region is not
            // needed here, so it is not included.
            return queryable.AnyAsync(entity => entity.StaffId == staffId && entity.Start == start.DateTime,
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<BasicHolidayRegionAssignmentToStaffDto>> GetRelevantAssignmentsAsync(
            IEnumerable<long> staffIds, IDateFrame dates, CancellationToken cancellationToken = default)
        {
            // Keeps every assignment of the given staff that starts on or before the last date of
            // the frame, ordered by start so later steps can rely on ascending order.
            List<HolidayRegionAssignmentToStaffEntity> assignmentEntities =
                await Entities.HolidayRegionAssignmentsToStaff.Where(entity => dates.LastDate.DateTime >= entity.Start)
                              .Where(entity => staffIds.Contains(entity.StaffId))
                              .OrderBy(entity => entity.Start)
                              .ToListAsync(cancellationToken);

            IList<HolidayRegionAssignmentToStaffEntity> relevantEntities =
                new List<HolidayRegionAssignmentToStaffEntity>();

            // ToLookup keeps the ascending start order inside each group, one group per staff
            // member that has rows.
            foreach (IGrouping<long, HolidayRegionAssignmentToStaffEntity> groupedEntities in assignmentEntities
                        .ToLookup(entity => entity.StaffId))
            {
                // Flags each assignment that starts before the first date of the frame.
                List<(bool IsBeforeDates, HolidayRegionAssignmentToStaffEntity Entity)> entityFlags =
                    groupedEntities
                       .Select(entity =>
                                   (IsBeforeDates: entity.Start.ToItensoDate() < dates.FirstDate,  entity)).ToList();

                // Every assignment starting inside the frame is kept.
                relevantEntities.AddRange(
                    entityFlags.Where(entityWithFlag => !entityWithFlag.IsBeforeDates)
                               .Select(entityWithFlag => entityWithFlag.Entity));
                // Of the assignments starting earlier, only the latest is kept. Example: starts on
                // 1 Jan, 1 Mar, 1 May and 1 Jul with a frame of 1 Apr to 30 Jun: the query already
                // dropped 1 Jul, 1 May is kept above, 1 Mar is taken here and 1 Jan is dropped.
                HolidayRegionAssignmentToStaffEntity entityBeforeDates =
                    entityFlags.LastOrDefault(x => x.IsBeforeDates).Entity;

                // With no earlier assignment LastOrDefault yields the default tuple, whose Entity
                // is null, so nothing is added.
                if (entityBeforeDates != null)
                    relevantEntities.Add(entityBeforeDates);
            }

            // Per staff member the result lists the in-frame assignments first and the earlier one
            // last.
            return relevantEntities.Select(entity => entity.ToBasicDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<IDictionary<long, Date>> GetAssignedStaffAsync(IEnumerable<long> holidayRegionIds,
                                                                         CancellationToken cancellationToken =
                                                                             default)
        {
            CheckUtils.EnsureNotNull(holidayRegionIds);

            // Only assignments with a region id in the list take part; for each staff member the
            // one with the earliest start is taken.
            IEnumerable<HolidayRegionAssignmentToStaffEntity> earliestUsedHolidayRegionAssignments =
                await Entities.HolidayRegionAssignmentsToStaff.Where(entity => entity.HolidayRegionId.HasValue)
                              .Where(entity => holidayRegionIds.Contains(entity.HolidayRegionId.Value))
                              .GroupBy(entity => entity.StaffId)
                              .Select(groupedEntities =>
                                          groupedEntities.OrderBy(entity => entity.Start).FirstOrDefault())
                              .ToListAsync(cancellationToken);

            // Grouping by staff keeps the keys unique, so ToDictionary meets no duplicate, and
            // staff without a matching assignment are absent. Example: staff 7 assigned to a
            // listed region from 1 Feb and again from 1 Jun maps to 1 Feb.
            return earliestUsedHolidayRegionAssignments.ToDictionary(entity => entity.StaffId,
                                                                     entity => entity.Start.ToItensoDate());
        }

        /// <summary>
        /// Shared single-assignment lookup; callers choose eager loading and tracking and never
        /// receive null.
        /// </summary>
        private async Task<HolidayRegionAssignmentToStaffEntity> GetAssignmentEntityAsync(long assignmentId,
                                                                                          bool
                                                                                              isIncludingHolidayRegions,
                                                                                          bool asNoTracking,
                                                                                          CancellationToken
                                                                                              cancellationToken = default)
        {
            HolidayRegionAssignmentToStaffEntity assignmentEntity =
                await GetQueryable(isIncludingHolidayRegions, asNoTracking)
                        .FirstOrDefaultAsync(x => x.Id == assignmentId, cancellationToken);

            if (assignmentEntity == null)
            {
                throw new HolidayRegionAssignmentToStaffNotFoundException(assignmentId);
            }

            return assignmentEntity;
        }

        /// <summary>
        /// Include eager-loads the HolidayRegion navigation and AsNoTracking keeps results out of
        /// the context's tracking, which suits reads, while DeleteAssignmentAsync needs a tracked
        /// entity to remove.
        /// </summary>
        private IQueryable<HolidayRegionAssignmentToStaffEntity> GetQueryable(bool isIncludingHolidayRegions,
                                                                              bool asNoTracking)
        {
            IQueryable<HolidayRegionAssignmentToStaffEntity> queryable = Entities.HolidayRegionAssignmentsToStaff;

            if (isIncludingHolidayRegions)
            {
                queryable = queryable.Include(entity => entity.HolidayRegion);
            }

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }
    }
}
