/*
 * Reads and writes staff absences through the entity context inherited from BaseDataAccessor, and
 * hands them back to callers as DTOs. Most read paths load untracked entities and convert them in
 * memory after the query has run. The interval lookups all end in one private query, which filters
 * by staff ids and by whether the absence's first and last day overlap the interval. Create, edit
 * and delete work on tracked entities and then call SaveChangesAsync on the same context. If an
 * absence, staff member or cause is missing, a not-found exception is thrown.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebException.Absence;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Absence;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Absence {
    /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
    public class StaffAbsenceDataAccessor : BaseDataAccessor, IStaffAbsenceDataAccessor {
        /// <inheritdoc cref="BaseDataAccessor" />
        public StaffAbsenceDataAccessor(TMWebEntities entities) : base(entities) { }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public async Task<IEnumerable<StaffAbsenceDto>> GetAllAbsencesAsync(CancellationToken cancellationToken = default) {
            // Only absences in StaffAbsencesOfActiveStaff are returned. ToDto runs after
            // ToListAsync, so it works on loaded objects and is never translated into the query.
            return (await Entities.StaffAbsencesOfActiveStaff.AsNoTracking().ToListAsync(cancellationToken))
                .Select(staffAbsenceEntity => staffAbsenceEntity.ToDto()).ToList();
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public async Task<IEnumerable<StaffAbsenceDto>> GetAllAbsencesOfCauseAsync(long absenceCauseId, CancellationToken cancellationToken = default) {
            // Unlike GetAllAbsencesAsync, this reads the whole StaffAbsences set, so absences of
            // staff outside the active set are included.
            return (await Entities.StaffAbsences.AsNoTracking().Where(x => x.AbsenceCauseId == absenceCauseId).ToListAsync(cancellationToken))
                .Select(x => x.ToDto()).ToList();
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInIntervalAsync(
            IDateFrame interval,
            long? staffId = default,
            CancellationToken cancellationToken = default
        ) {
            CheckUtils.EnsureNotNull(interval);

            // Without a staffId, the absences of all active staff that overlap the interval are
            // returned.
            return staffId.HasValue
                ? GetAbsencesOfStaffIntersectingIntervalAsync(staffId.Value, interval, cancellationToken)
                : GetAllAbsencesIntersectingIntervalAsync(interval, cancellationToken);
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInIntervalAsync(IDateFrame interval, IEnumerable<long> staffIds, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(interval, staffIds);

            // An empty staffIds gives an empty result, because the Contains filter matches no row.
            return GetAbsencesOfStaffIntersectingIntervalAsync(staffIds, interval, cancellationToken);
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public async Task<StaffAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default) {
            // Loaded untracked, with Staff and AbsenceCause included. It throws
            // StaffAbsenceNotFoundException if no row has this id.
            StaffAbsenceEntity staffAbsenceEntity = await GetStaffAbsenceEntityAsync(id, true, cancellationToken);

            return staffAbsenceEntity.ToDto();
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public async Task<StaffAbsenceDto> CreateAbsenceAsync(StaffAbsenceDto absenceToCreate, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(absenceToCreate);

            // Staff and cause are looked up before anything is added to the context, so a bad id
            // throws StaffNotFoundException or AbsenceCauseNotFoundException and leaves the
            // context unchanged.
            var createdStaffAbsenceEntity = new StaffAbsenceEntity(absenceToCreate) { Staff = GetStaffEntity(absenceToCreate.StaffId),
                                            AbsenceCause = GetAbsenceCauseEntity(absenceToCreate.AbsenceCauseId) };

            createdStaffAbsenceEntity = Entities.StaffAbsences.Add(createdStaffAbsenceEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            // The DTO is built after the save, so it reflects the values the save writes back to
            // the entity.
            return createdStaffAbsenceEntity.ToDto();
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public async Task<StaffAbsenceDto> EditAbsenceAsync(StaffAbsenceDto absenceWithEditedValues, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(absenceWithEditedValues);

            // The entity is loaded tracked, so the values ImportDto copies onto it are seen as
            // changes by SaveChangesAsync.
            StaffAbsenceEntity staffAbsenceEntity = await GetStaffAbsenceEntityAsync(absenceWithEditedValues.Id, false, cancellationToken);
            staffAbsenceEntity.ImportDto(absenceWithEditedValues);

            try {
                await Entities.SaveChangesAsync(cancellationToken);
            } catch {
                // When the save fails, these existence checks run for the DTO's staff and cause
                // ids. If a check throws, its exception replaces the save error; if both return,
                // the bare throw rethrows the original exception with its stack.
                await Entities.CheckIsStaffExistingAsync(absenceWithEditedValues.StaffId, cancellationToken);
                Entities.CheckIsAbsenceCauseExisting(absenceWithEditedValues.AbsenceCauseId);
                throw;
            }

            return staffAbsenceEntity.ToDto();
        }


        /// <inheritdoc cref="IStaffAbsenceDataAccessor" />
        public async Task<StaffAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default) {
            StaffAbsenceEntity staffAbsenceEntity = await GetStaffAbsenceEntityAsync(id, false, cancellationToken);

            // The DTO is taken before Remove, so the caller gets the values the deleted row had.
            StaffAbsenceDto deletedStaffAbsence = staffAbsenceEntity.ToDto();
            Entities.StaffAbsences.Remove(staffAbsenceEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return deletedStaffAbsence;
        }


        private async Task<IEnumerable<StaffAbsenceDto>> GetAllAbsencesIntersectingIntervalAsync(IDateFrame interval, CancellationToken cancellationToken = default) {
            // An absence overlaps when it starts on or before the interval's last date and ends on
            // or after its first date. Example: for the interval 10 to 20, an absence from 18 to
            // 25 matches (18 <= 20 and 25 >= 10), while one from 21 to 25 does not. This query has
            // no AsNoTracking, so the loaded entities are tracked by the context.
            return (await Entities.StaffAbsencesOfActiveStaff.Where(
                    a => a.FirstDayOfAbsence <= interval.LastDate.DateTime && a.LastDayOfAbsence >= interval.FirstDate.DateTime
                ).ToListAsync(cancellationToken))
                .Select(staffAbsenceEntity => staffAbsenceEntity.ToDto())
                .ToList();
        }


        private async Task<IEnumerable<StaffAbsenceDto>> GetAbsencesOfStaffIntersectingIntervalAsync(IEnumerable<long> staffIds, IDateFrame interval, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(staffIds, interval);

            // The captured staffIds sequence and the interval's dates become part of the database
            // query, so the filtering happens before rows are loaded.
            return (await Entities.StaffAbsencesOfActiveStaff.Where(
                    a => staffIds.Contains(a.StaffId) && a.FirstDayOfAbsence <= interval.LastDate.DateTime && a.LastDayOfAbsence >= interval.FirstDate.DateTime
                ).ToListAsync(cancellationToken)
            ).Select(staffAbsenceEntity => staffAbsenceEntity.ToDto()).ToList();
        }


        private Task<IEnumerable<StaffAbsenceDto>> GetAbsencesOfStaffIntersectingIntervalAsync(long staffId, IDateFrame interval, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(interval);

            // Reuses the multi-id query, passing the single id through ToEnumerable.
            return GetAbsencesOfStaffIntersectingIntervalAsync(staffId.ToEnumerable(), interval, cancellationToken);
        }


        /// <summary>
        /// asNoTracking is true for read-only callers. Edit and delete pass false, because they
        /// need a tracked entity to modify or remove.
        /// </summary>
        private async Task<StaffAbsenceEntity> GetStaffAbsenceEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default) {
            IQueryable<StaffAbsenceEntity> dbQuery = Entities.StaffAbsences.Include(staffAbsenceEntity => staffAbsenceEntity.Staff)
                .Include(staffAbsenceEntity => staffAbsenceEntity.AbsenceCause);

            if (asNoTracking) {
                dbQuery = dbQuery.AsNoTracking();
            }

            StaffAbsenceEntity staffAbsenceEntity = await dbQuery
                .FirstOrDefaultAsync(staffAbsenceEntity => staffAbsenceEntity.Id == id, cancellationToken);

            if (staffAbsenceEntity == null) {
                throw new StaffAbsenceNotFoundException();
            }

            return staffAbsenceEntity;
        }


        private AbsenceCause GetAbsenceCauseEntity(long absenceCauseId) {
            // This lookup is synchronous. SingleOrDefault throws if more than one row has the id.
            var absenceCauseEntity = Entities.AbsenceCause.SingleOrDefault(absenceCauseEntity => absenceCauseEntity.Id == absenceCauseId);
            if (absenceCauseEntity == null) {
                throw new AbsenceCauseNotFoundException();
            }

            return absenceCauseEntity;
        }


        private Staff GetStaffEntity(long staffId) {
            var staffEntity = Entities.Staff.SingleOrDefault(staffEntity => staffEntity.Id == staffId);
            if (staffEntity == null) {
                // Unlike the cause lookup, this exception is given the id that was not found.
                throw new StaffNotFoundException(staffId);
            }

            return staffEntity;
        }
    }
}
