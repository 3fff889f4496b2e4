/*
 * Creates, reads, edits and deletes staff mandatory overtime entries. Single-entry operations go
 * through GetMandatoryOvertimeEntityAsync, which includes the related Staff and throws
 * MandatoryOvertimeNotFoundException when no entry has the Id. Range reads go through
 * GetMandatoryOvertimeQueryable, which selects entries of the given staff that overlap the working
 * days. Plain reads use no-tracking queries. Edit and delete need tracked entities so that
 * SaveChanges writes the change or the removal.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
  public class MandatoryOvertimeDataAccessor : BaseDataAccessor, IMandatoryOvertimeDataAccessor
  {
    public MandatoryOvertimeDataAccessor(TMWebEntities entities) : base(entities) { }

    public async Task<MandatoryOvertimeDto> CreateMandatoryOvertimeAsync(CreateMandatoryOvertimeDto mandatoryOvertimeToCreate, CancellationToken cancellationToken = new CancellationToken())
    {
      CheckUtils.EnsureNotNull(mandatoryOvertimeToCreate);

      var entity = new StaffMandatoryOvertimeEntity(mandatoryOvertimeToCreate);
      // Add returns the same entity instance, which receives its database values on save and is
      // mapped below.
      var createdMandatoryOvertime = Entities.StaffMandatoryOvertimes.Add(entity);

      await Entities.SaveChangesAsync(cancellationToken);

      // The Staff reference is loaded synchronously after the save so the returned DTO carries
      // staff data; it stays null if no staff member has that Id.
      createdMandatoryOvertime.Staff = Entities.Staff.FirstOrDefault(x => x.Id == mandatoryOvertimeToCreate.StaffId);

      return createdMandatoryOvertime.ToDto();
    }

    public async Task<MandatoryOvertimeDto> GetMandatoryOvertimeAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = new CancellationToken())
    {
      return (await this.GetMandatoryOvertimeEntityAsync(mandatoryOvertimeId, true, cancellationToken)).ToDto();
    }

    public async Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = new CancellationToken())
    {
      CheckUtils.EnsureNotNull(staffIds, workingDays);

      var queryable = GetMandatoryOvertimeQueryable(staffIds, workingDays);
      var entites = await queryable.ToListAsync(cancellationToken);

      return entites.Select(x => x.ToDto()).ToList();
    }

    public async Task<IEnumerable<CalculationMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(staffIds, workingDays);

      var queryable = this.GetMandatoryOvertimeQueryable(staffIds, workingDays);
      var entities = await queryable.ToListAsync(cancellationToken);

      return entities.Select(x => x.ToCalculationMandatoryOvertimeDto()).ToList();
    }

    public async Task<MandatoryOvertimeDto> EditMandatoryOvertimeAsync(EditMandatoryOvertimeDto mandatoryOvertimeToEdit, CancellationToken cancellationToken = new CancellationToken())
    {
      CheckUtils.EnsureNotNull(mandatoryOvertimeToEdit);

      // Tracking is required here so the imported values are detected and saved.
      var entityToEdit = await GetMandatoryOvertimeEntityAsync(mandatoryOvertimeToEdit.Id, false, cancellationToken);

      // Copies the edited values onto the tracked entity; nothing is written until the save below.
      entityToEdit.ImportCreateMandatoryOvertimeDto(mandatoryOvertimeToEdit);

      await Entities.SaveChangesAsync(cancellationToken);

      return entityToEdit.ToDto();
    }

    public async Task<MandatoryOvertimeDto> DeleteMandatoryOvertimeAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = new CancellationToken())
    {
      var entityToRemove = await GetMandatoryOvertimeEntityAsync(mandatoryOvertimeId, false, cancellationToken);

      // The DTO is built before removal so the result still holds the deleted entry's values.
      var result = entityToRemove.ToDto();

      Entities.StaffMandatoryOvertimes.Remove(entityToRemove);

      await Entities.SaveChangesAsync(cancellationToken);

      return result;
    }

    private async Task<StaffMandatoryOvertimeEntity> GetMandatoryOvertimeEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
    {
      // Staff is included eagerly so ToDto has the related staff member without lazy loading.
      IQueryable<StaffMandatoryOvertimeEntity> query = Entities.StaffMandatoryOvertimes.Include(x => x.Staff);
      if (asNoTracking)
      {
        query = query.AsNoTracking();
      }

      var entity = await query.FirstOrDefaultAsync(x => x.Id == id, cancellationToken);

      if (entity == null)
      {
        // A missing entry throws instead of returning null, so callers never map a null entity.
        throw new MandatoryOvertimeNotFoundException();
      }

      return entity;
    }

    private IQueryable<StaffMandatoryOvertimeEntity> GetMandatoryOvertimeQueryable(IEnumerable<long> staffIds, IDateFrame workingDays)
    {
      CheckUtils.EnsureNotNull(staffIds, workingDays);

      // Inclusive overlap test: an entry from day 5 to day 10 matches a frame from day 10 to day
      // 15 (5 <= 15 and 10 >= 10), while an entry from day 1 to day 4 does not match a frame from
      // day 5 to day 9 (4 >= 5 fails).
      return Entities.StaffMandatoryOvertimes.Where(x =>
                                                      staffIds.Contains(x.StaffId) &&
                                                      x.FirstWorkingDay <= workingDays.LastDate.DateTime &&
                                                      x.LastWorkingDay >= workingDays.FirstDate.DateTime);
    }
  }
}
