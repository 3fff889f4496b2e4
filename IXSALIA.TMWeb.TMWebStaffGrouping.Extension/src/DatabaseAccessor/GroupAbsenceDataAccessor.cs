/*
 * Reads, creates, edits and deletes group absence records through the shared entity context, and
 * maps every returned entity to a GroupAbsenceDto. The month, day and range queries each build a
 * DateFrame and pass it, with an optional staff group id, to one private filter method. That
 * method runs a no-tracking query that keeps the absences overlapping the frame. Lookups of a
 * single absence, absence cause or staff group throw a not-found exception when no row matches.
 * Create, delete and edit work on tracked entities so that SaveChangesAsync writes the changes.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor {
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Itenso.TimePeriod;

    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.TMWeb.TMWebDatabaseAccessor;
    using IXSALIA.TMWeb.TMWebEntityModel;
    using IXSALIA.TMWeb.TMWebEntityModel.Absence;
    using IXSALIA.TMWeb.TMWebException;
    using IXSALIA.TMWeb.TMWebException.Absence;
    using IXSALIA.TMWeb.TMWebException.GroupAbsence;
    using IXSALIA.TMWeb.TMWebException.StaffGroupManagement;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Data accessor for group absences; Entities comes from BaseDataAccessor and is shared by
    /// every method here.
    /// </summary>
    public class GroupAbsenceDataAccessor : BaseDataAccessor, IGroupAbsenceDataAccessor {

        #region Constructors

        public GroupAbsenceDataAccessor(TMWebEntities entities) : base(entities) {
        }

        #endregion

        #region Implementation of interface IGroupAbsenceDataAccessor

        public async Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesAsync(CancellationToken cancellationToken = default) {
            // Loads every group absence row without any filter, and without change tracking
            // because the rows are only read.
            var allEntities = await GetQueryable(asNoTracking: true).ToListAsync(cancellationToken);
            // ToList maps eagerly, so callers get a finished list rather than a deferred
            // projection.
            return allEntities.Select(GroupAbsenceDto.ParseFromEntity).ToList();
        }

        public Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesInMonthAsync(int year, int month, CancellationToken cancellationToken = default) {
            // create first date of the month
            var firstDateOfMonth = new Date(year, month, 1);
            // Adding one month to the first day and then stepping back one day gives the month's
            // real length; for month 4 this yields day 30.
            var firstDayOfNextMonth = firstDateOfMonth.DateTime.AddMonths(1);
            // calculate last date of the month by getting the first date of next month and adding -1 day
            var lastDateOfMonth = firstDayOfNextMonth.AddDays(-1).ToItensoDate();
            // return absences which are in month
            return GetFilteredGroupAbsencesAsync(staffGroupId: null, dateFrame: new DateFrame(firstDateOfMonth, lastDateOfMonth), cancellationToken);
        }

        /// <summary>
        /// The frame is built from the single day, so the overlap test in the filter keeps absences
        /// whose first and last days enclose that day.
        /// </summary>
        public Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesAtDayAsync(Date day, CancellationToken cancellationToken = default) {
            return GetFilteredGroupAbsencesAsync(staffGroupId: null, dateFrame: new DateFrame(day), cancellationToken);
        }

        public Task<IEnumerable<GroupAbsenceDto>> GetAbsencesBetweenDaysAsync(Date from, Date to, long? staffGroupId = null, CancellationToken cancellationToken = default) {
            return GetFilteredGroupAbsencesAsync(staffGroupId: staffGroupId, dateFrame: new DateFrame(from, to), cancellationToken);
        }

        public Task<IEnumerable<GroupAbsenceDto>> GetAbsencesOfStaffGroupInMonthAsync(long staffGroupId, int year, int month, CancellationToken cancellationToken = default) {
            var firstDateOfMonth = new Date(year, month, 1);
            // Despite its name, this variable already holds the last day of the month, because the
            // minus one day is applied here.
            var firstDayOfNextMonth = firstDateOfMonth.DateTime.AddMonths(1).AddDays(-1);
            var lastDateOfMonth = firstDayOfNextMonth.ToItensoDate();
            return GetFilteredGroupAbsencesAsync(staffGroupId, dateFrame: new DateFrame(firstDateOfMonth, lastDateOfMonth), cancellationToken);
        }

        public Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesOfStaffGroupAtDayAsync(long staffGroupId, Date day, CancellationToken cancellationToken = default) {
            return GetFilteredGroupAbsencesAsync(staffGroupId: staffGroupId, dateFrame: new DateFrame(day), cancellationToken);
        }

        /// <summary>
        /// The helper throws StaffGroupAbsenceNotFoundException for an unknown id, so this method
        /// never returns null.
        /// </summary>
        public async Task<GroupAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default) {
            var groupAbsenceEntity = await GetGroupAbsenceEntityAsync(id, asNoTracking: true, cancellationToken);
            return GroupAbsenceDto.ParseFromEntity(groupAbsenceEntity);
        }

        public async Task<long> GetStaffGroupIdOfGroupAbsenceAsync(long groupAbsenceId, CancellationToken cancellationToken = default) {
            var groupAbsence = await GetGroupAbsenceEntityAsync(groupAbsenceId, asNoTracking: true, cancellationToken);
            return groupAbsence.StaffGroupId;
        }

        public async Task<GroupAbsenceDto> CreateAbsenceAsync(GroupAbsenceDto absenceToCreate, CancellationToken cancellationToken = default) {
            // Both referenced rows are loaded before the entity is built, so a missing cause or
            // staff group throws before anything is added to the context.
            var absenceCause = await GetAbsenceCauseEntityAsync(absenceToCreate.AbsenceCauseId, cancellationToken);
            var staffGroup = await GetStaffGroupEntityAsync(absenceToCreate.StaffGroupId, cancellationToken);

            // The TimeRange and the explicit first and last day properties are both fed from the
            // same DTO dates.
            var groupAbsence = new GroupAbsenceEntity(absenceCause, new TimeRange(absenceToCreate.FirstDayOfAbsence.DateTime, absenceToCreate.LastDayOfAbsence.DateTime), staffGroup) {
                CalculationTypeForAbsenceDuration = absenceToCreate.CalculationTypeForAbsenceDuration,
                FirstDayOfAbsence = absenceToCreate.FirstDayOfAbsence.DateTime,
                FixedDurationValue = absenceToCreate.FixedDurationValue,
                DayEvaluation = absenceToCreate.DayEvaluation,
                IsOnlyValidAtWorkingDays = absenceToCreate.IsOnlyValidAtWorkingDays,
                LastDayOfAbsence = absenceToCreate.LastDayOfAbsence.DateTime,
                WeekdayValidity = new AbsenceWeekdayValidityEntity(absenceToCreate.WeekdayValidity)
            };

            // Add followed by SaveChangesAsync inserts the row, and the DTO is then parsed from
            // the saved entity.
            Entities.GroupAbsences.Add(groupAbsence);
            await Entities.SaveChangesAsync(cancellationToken);

            return GroupAbsenceDto.ParseFromEntity(groupAbsence);
        }

        public async Task<GroupAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default) {
            // Tracking is needed here because Remove only works on an entity attached to the
            // context.
            GroupAbsenceEntity groupAbsence = await GetGroupAbsenceEntityAsync(id, asNoTracking: false, cancellationToken);
            // The DTO is captured before removal so the caller still receives the values of the
            // deleted absence.
            var deletedAbsence = GroupAbsenceDto.ParseFromEntity(groupAbsence);

            Entities.GroupAbsences.Remove(groupAbsence);
            await Entities.SaveChangesAsync(cancellationToken);

            return deletedAbsence;
        }

        public async Task<GroupAbsenceDto> EditAbsenceAsync(GroupAbsenceDto absenceWithEditedValues, CancellationToken cancellationToken = default) {
            // The entity is loaded tracked, so the property assignments below are detected and
            // written by SaveChangesAsync; StaffGroupId is not reassigned, so an edit keeps the
            // absence in its group.
            var groupAbsence = await GetGroupAbsenceEntityAsync(absenceWithEditedValues.Id, asNoTracking: false, cancellationToken);
            groupAbsence.AbsenceCauseId = absenceWithEditedValues.AbsenceCauseId;
            // Setting the navigation as well as the id keeps both consistent on the tracked
            // entity, and an unknown cause id throws before the save.
            groupAbsence.AbsenceCause = await GetAbsenceCauseEntityAsync(absenceWithEditedValues.AbsenceCauseId, cancellationToken);
            groupAbsence.CalculationTypeForAbsenceDuration = absenceWithEditedValues.CalculationTypeForAbsenceDuration;
            groupAbsence.FirstDayOfAbsence = absenceWithEditedValues.FirstDayOfAbsence.DateTime;
            groupAbsence.FixedDurationValue = absenceWithEditedValues.FixedDurationValue;
            groupAbsence.DayEvaluation = absenceWithEditedValues.DayEvaluation;
            groupAbsence.IsOnlyValidAtWorkingDays = absenceWithEditedValues.IsOnlyValidAtWorkingDays;
            groupAbsence.LastDayOfAbsence = absenceWithEditedValues.LastDayOfAbsence.DateTime;
            // The weekday validity is replaced with a new object built from the DTO, not updated
            // field by field.
            groupAbsence.WeekdayValidity = new AbsenceWeekdayValidityEntity(absenceWithEditedValues.WeekdayValidity);
            await Entities.SaveChangesAsync(cancellationToken);

            return GroupAbsenceDto.ParseFromEntity(groupAbsence);
        }

        public Task<bool> IsAbsenceExistentAsync(long staffGroupId, CancellationToken cancellationToken = default) {
            // Returns true as soon as the given staff group has at least one group absence.
            return Entities.GroupAbsences.AnyAsync(absence => absence.StaffGroupId == staffGroupId, cancellationToken: cancellationToken);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Both filters are optional; a null staff group id or a null frame leaves that condition
        /// out of the query.
        /// </summary>
        private async Task<IEnumerable<GroupAbsenceDto>> GetFilteredGroupAbsencesAsync(long? staffGroupId = null, IDateFrame dateFrame = null, CancellationToken cancellationToken = default) {
            var queryable = GetQueryable(asNoTracking: true);

            if (staffGroupId != null) {
                queryable = queryable.Where(groupAbsenceEntity => groupAbsenceEntity.StaffGroupId == staffGroupId.Value);
            }
            if (dateFrame != null) {
                //Check if absence overlaps the date frame
                queryable = queryable.Where(groupAbsenceEntity => groupAbsenceEntity.FirstDayOfAbsence <= dateFrame.LastDate.DateTime
                                                                  && groupAbsenceEntity.LastDayOfAbsence >= dateFrame.FirstDate.DateTime);
            }

            // Both Where clauses are translated into one database query, which runs only here when
            // the list is materialised.
            var resultEntities = await queryable.ToListAsync(cancellationToken);
            return resultEntities.Select(GroupAbsenceDto.ParseFromEntity).ToList();
        }

        private IQueryable<GroupAbsenceEntity> GetQueryable(bool asNoTracking) {
            // The cast lets the AsNoTracking result, which is an IQueryable, be assigned back to
            // the same variable.
            var queryable = Entities.GroupAbsences as IQueryable<GroupAbsenceEntity>;
            if (asNoTracking) {
                queryable = queryable.AsNoTracking();
            }
            return queryable;
        }

        private async Task<GroupAbsenceEntity> GetGroupAbsenceEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default) {
            var queryable = GetQueryable(asNoTracking);
            // The null coalescing throw turns a missing row into
            // StaffGroupAbsenceNotFoundException, and the caller decides whether the result is
            // tracked.
            return await queryable.FirstOrDefaultAsync(entity => entity.Id == id, cancellationToken) ?? throw new StaffGroupAbsenceNotFoundException(id);
        }

        private async Task<AbsenceCause> GetAbsenceCauseEntityAsync(long id, CancellationToken cancellationToken = default) {
            // Looks the cause up in the tracked set and throws AbsenceCauseNotFoundException when
            // the id is unknown.
            return await Entities.AbsenceCause.FirstOrDefaultAsync(a => a.Id == id, cancellationToken) ?? throw new AbsenceCauseNotFoundException(id);
        }

        private async Task<IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement.StaffGroup> GetStaffGroupEntityAsync(long id, CancellationToken cancellationToken = default) {
            // Looks the staff group up in the tracked set and throws StaffGroupNotFoundException
            // when the id is unknown.
            return await Entities.StaffGroup.FirstOrDefaultAsync(a => a.Id == id, cancellationToken) ?? throw new StaffGroupNotFoundException(id);
        }
                
        #endregion
    }
}
