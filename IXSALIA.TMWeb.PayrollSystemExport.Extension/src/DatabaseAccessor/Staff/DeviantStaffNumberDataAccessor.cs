/*
 * Reads and writes per-staff alternative staff numbers for three payroll targets (Dalug, Lodas and
 * Lexware), all stored as separate columns on one DeviantStaffNumberEntity that hangs off each
 * staff entity. The Get methods load the requested staff with that entity eagerly included in a
 * single query, then build one DTO per requested id in the caller's order. The Set methods load
 * one tracked staff entity, create the deviant-number entity on first use, overwrite only their
 * own target's column and save at once. Both paths share the private query helpers at the bottom,
 * which always include the navigation property.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Staff;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using StaffEntity = IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.Staff;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Staff
{
    public class DeviantStaffNumberDataAccessor : BaseDataAccessor, IDeviantStaffNumberDataAccessor
    {
        public DeviantStaffNumberDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Returns exactly one DTO per input id, in input order, so a repeated id yields repeated
        /// DTOs. For an id with no staff row, FirstOrDefault yields null, and that null is what the
        /// DTO constructor receives.
        /// </summary>
        public IEnumerable<DalugDeviantStaffNumberDto> GetDeviantStaffNumbersForDalug(IEnumerable<long> staffIds)
        {
            CheckUtils.EnsureNotNull(staffIds);

            IQueryable<StaffEntity> staffEntitiesQueryable = GetStaffWithLoadedDeviantStaffNumberQueryable(true);
            // Materializing the ids into a list lets Entity Framework turn the Contains call into
            // one IN query rather than one query per id.
            IEnumerable<long> staffIdsAsList = staffIds.ToList();
            List<StaffEntity> staffEntitiesInDbForIds = staffEntitiesQueryable
                .Where(staffEntity => staffIdsAsList.Contains(staffEntity.Id)).ToList();

            IList<DalugDeviantStaffNumberDto> result = new List<DalugDeviantStaffNumberDto>();

            // Iterates the original sequence rather than the database result so that order and
            // multiplicity follow the caller. For ids {7, 3, 7}, three DTOs come back, for 7, 3
            // and 7.
            foreach (long staffId in staffIds)
            {
                StaffEntity resultStaffEntity =
                    staffEntitiesInDbForIds.FirstOrDefault(staffEntity => staffEntity.Id == staffId);
                result.Add(new DalugDeviantStaffNumberDto(resultStaffEntity));
            }

            return result;
        }

        /// <summary>
        /// Updates only the Dalug column; the Lodas and Lexware numbers on the same entity are left
        /// as they were.
        /// </summary>
        public DalugDeviantStaffNumberDto SetDeviantStaffNumberForDalug(DalugDeviantStaffNumberDto deviantStaffNumberDto)
        {
            CheckUtils.EnsureNotNull(deviantStaffNumberDto);

            // Loaded with tracking so that the assignment below is picked up by SaveChanges;
            // throws StaffNotFoundException for an unknown id.
            StaffEntity staffEntity = GetStaffWithLoadedDeviantStaffNumber(deviantStaffNumberDto.StaffId, true);

            // A staff member with no deviant numbers yet gets a fresh entity here, which
            // SaveChanges inserts together with the update.
            if (staffEntity.DeviantStaffNumber == null)
            {
                staffEntity.DeviantStaffNumber = new DeviantStaffNumberEntity();
            }

            staffEntity.DeviantStaffNumber.DalugStaffNumber = deviantStaffNumberDto.DeviantStaffNumber;

            // Commits every pending change on the shared context, not only this one assignment.
            Entities.SaveChanges();

            // The DTO is built from the saved entity, so it reflects the stored state after the
            // save.
            return new DalugDeviantStaffNumberDto(staffEntity);
        }

        /// <summary>
        /// Same lookup and ordering as the Dalug variant, mapped to the Lodas DTO.
        /// </summary>
        public IEnumerable<LodasDeviantStaffNumberDto> GetDeviantStaffNumbersForLodas(IEnumerable<long> staffIds)
        {
            IQueryable<StaffEntity> staffEntitiesQueryable = GetStaffWithLoadedDeviantStaffNumberQueryable(true);
            IEnumerable<long> staffIdsAsList = staffIds.ToList();
            List<StaffEntity> staffEntitiesInDbForIds = staffEntitiesQueryable
                .Where(staffEntity => staffIdsAsList.Contains(staffEntity.Id)).ToList();

            IList<LodasDeviantStaffNumberDto> result = new List<LodasDeviantStaffNumberDto>();

            foreach (long staffId in staffIds)
            {
                StaffEntity resultStaffEntity =
                    staffEntitiesInDbForIds.FirstOrDefault(staffEntity => staffEntity.Id == staffId);
                result.Add(new LodasDeviantStaffNumberDto(resultStaffEntity));
            }

            return result;
        }

        /// <summary>
        /// Same flow as the Dalug setter, writing LodasStaffNumber instead.
        /// </summary>
        public LodasDeviantStaffNumberDto SetDeviantStaffNumberForLodas(LodasDeviantStaffNumberDto deviantStaffNumberDto)
        {
            StaffEntity staffEntity = GetStaffWithLoadedDeviantStaffNumber(deviantStaffNumberDto.StaffId, true);

            if (staffEntity.DeviantStaffNumber == null)
            {
                staffEntity.DeviantStaffNumber = new DeviantStaffNumberEntity();
            }

            staffEntity.DeviantStaffNumber.LodasStaffNumber = deviantStaffNumberDto.DeviantStaffNumber;

            Entities.SaveChanges();

            return new LodasDeviantStaffNumberDto(staffEntity);
        }

        /// <summary>
        /// Same lookup and ordering as the Dalug variant, mapped to the Lexware DTO.
        /// </summary>
        public IEnumerable<LexwareDeviantStaffNumberDto> GetDeviantStaffNumbersForLexware(IEnumerable<long> staffIds)
        {
            IQueryable<StaffEntity> staffEntitiesQueryable = GetStaffWithLoadedDeviantStaffNumberQueryable(true);
            IEnumerable<long> staffIdsAsList = staffIds.ToList();
            List<StaffEntity> staffEntitiesInDbForIds = staffEntitiesQueryable
                .Where(staffEntity => staffIdsAsList.Contains(staffEntity.Id)).ToList();

            IList<LexwareDeviantStaffNumberDto> result = new List<LexwareDeviantStaffNumberDto>();

            foreach (long staffId in staffIds)
            {
                StaffEntity resultStaffEntity =
                    staffEntitiesInDbForIds.FirstOrDefault(staffEntity => staffEntity.Id == staffId);
                result.Add(new LexwareDeviantStaffNumberDto(resultStaffEntity));
            }

            return result;
        }

        /// <summary>
        /// Same flow as the Dalug setter, writing LexwareStaffNumber instead.
        /// </summary>
        public LexwareDeviantStaffNumberDto SetDeviantStaffNumberForLexware(
            LexwareDeviantStaffNumberDto deviantStaffNumberDto)
        {
            StaffEntity staffEntity = GetStaffWithLoadedDeviantStaffNumber(deviantStaffNumberDto.StaffId, true);

            if (staffEntity.DeviantStaffNumber == null)
            {
                staffEntity.DeviantStaffNumber = new DeviantStaffNumberEntity();
            }

            staffEntity.DeviantStaffNumber.LexwareStaffNumber = deviantStaffNumberDto.DeviantStaffNumber;

            Entities.SaveChanges();

            return new LexwareDeviantStaffNumberDto(staffEntity);
        }

        /// <summary>
        /// The Include makes the DeviantStaffNumber entity load in the same query. Without
        /// tracking, loaded entities could not be changed and saved through this context; every
        /// caller here passes true.
        /// </summary>
        private IQueryable<StaffEntity> GetStaffWithLoadedDeviantStaffNumberQueryable(bool isTracking)
        {
            IQueryable<StaffEntity> queryable = Entities.Staff.Include(staffEntity => staffEntity.DeviantStaffNumber);
            if (!isTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        private StaffEntity GetStaffWithLoadedDeviantStaffNumber(long staffId, bool isTracking)
        {
            StaffEntity result = GetStaffWithLoadedDeviantStaffNumberQueryable(isTracking)
                .FirstOrDefault(staffEntity => staffEntity.Id == staffId);

            // Turns a missing row into a typed exception, so the setters can rely on a non-null
            // entity.
            if (result == null)
            {
                throw new StaffNotFoundException(staffId);
            }
            return result;
        }
    }
}
