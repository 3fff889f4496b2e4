/*
 * Reads and updates the shift-worker flag kept in each staff member's license settings, using the
 * Entity Framework context held by the base class. Single-staff calls go through GetStaffEntity,
 * which throws StaffNotFoundException when the id has no row. The bulk queries over id lists skip
 * ids that match no row instead of failing. Reads run without change tracking, while SetAsync
 * loads a tracked entity so its edit can be saved.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Shift.License;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.License;

namespace IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor {
    public class StaffShiftLicenseDataAccessor : BaseDataAccessor, IStaffShiftLicenseDataAccessor {
        public StaffShiftLicenseDataAccessor(TMWebEntities entities) : base(entities) { }

        /// <summary>
        /// Inactive staff are filtered out first, so only active staff flagged as shift workers are
        /// counted.
        /// </summary>
        public async Task<int> GetAmountOfShiftWorkersAsync(CancellationToken cancellationToken = default) {
            return await Entities.Staff
                .Where(staffEntity => staffEntity.IsActive)
                .CountAsync(staffEntity => staffEntity.LicenseSettings.IsShiftWorker == true, cancellationToken);
        }

        public async Task<GetStaffShiftLicenseSettingsDto> GetAsync(long staffId, CancellationToken cancellationToken = default) {
            var staffEntity = await GetStaffEntity(staffId, asNoTracking: true, cancellationToken: cancellationToken);
            // The settings are read from a no-tracking load, so the DTO reflects the stored row at
            // query time.
            return staffEntity.LicenseSettings.ToDto(staffEntity.Id);
        }

        /// <summary>
        /// Ids with no staff row are ignored. An empty list, or one where no id matches, returns
        /// true because All over an empty set is true.
        /// </summary>
        public async Task<bool> AreStaffShiftWorkersAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken) {
            CheckUtils.EnsureNotNull(staffIds);

            return await Entities.Staff
                .AsNoTracking()
                .Where(staffEntity => staffIds.Contains(staffEntity.Id))
                .Select(staffEntity => staffEntity.LicenseSettings)
                .AllAsync(staffEntity => staffEntity.IsShiftWorker);
        }

        /// <summary>
        /// The inner join drops ids without a staff row, so the dictionary can hold fewer entries
        /// than ids passed in.
        /// </summary>
        public async Task<IDictionary<long, bool>> GetShiftWorkerStateForStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken) {
            CheckUtils.EnsureNotNull(staffIds);

            return await Entities.Staff
                .AsNoTracking()
                .Join(staffIds, staffEntity => staffEntity.Id, staffId => staffId, (staffEntity, staffId) => staffEntity)
                .ToDictionaryAsync(
                    staffEntity => staffEntity.Id,
                    staffEntity => staffEntity.LicenseSettings.IsShiftWorker,
                    cancellationToken
                );
        }

        public async Task<GetStaffShiftLicenseSettingsDto> SetAsync(SetStaffShiftLicenseSettingsDto setDto, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(setDto);

            // Loaded with tracking so that SaveChangesAsync below detects the changed flag and
            // writes it.
            var staffEntity = await GetStaffEntity(setDto.StaffId, asNoTracking: false, cancellationToken: cancellationToken);
            // Staff without settings get a new settings entity here, so the assignment below never
            // dereferences null.
            if (staffEntity.LicenseSettings == null)
                staffEntity.LicenseSettings = new StaffLicenseSettingsEntity();

            staffEntity.LicenseSettings.IsShiftWorker = setDto.IsShiftWorker;
            await Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.LicenseSettings.ToDto(staffEntity.Id);
        }

        private async Task<Staff> GetStaffEntity(long staffId, bool asNoTracking, CancellationToken cancellationToken = default) {
            var staffEntity = await GetQueryable(asNoTracking).FirstOrDefaultAsync(staff => staff.Id == staffId, cancellationToken);
            if (staffEntity == null) throw new StaffNotFoundException(staffId);
            return staffEntity;
        }

        /// <summary>
        /// No-tracking skips change tracking for read-only queries. Callers that modify the entity
        /// must pass false.
        /// </summary>
        private IQueryable<Staff> GetQueryable(bool asNoTracking) {
            IQueryable<Staff> queryable = Entities.Staff;
            if (asNoTracking) queryable = queryable.AsNoTracking();
            return queryable;
        }
    }
}
