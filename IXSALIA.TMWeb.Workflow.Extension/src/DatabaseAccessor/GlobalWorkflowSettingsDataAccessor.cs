/*
 * Keeps a single global workflow settings row and creates it with defaults the first time it is
 * accessed. GetAsync returns an untracked snapshot. SetAsync loads the row tracked, copies the DTO
 * onto it with ExportToEntity, and saves. A static semaphore serializes the find-or-create step,
 * so concurrent first reads within the process do not each insert a default row. The save in
 * SetAsync runs after that lock has been released.
 */
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor
{
  public class GlobalWorkflowSettingsDataAccessor : BaseDataAccessor, IGlobalWorkflowSettingsDataAccessor
   {
    /// <summary>
    /// The semaphore is static with a count of one, so every instance in the process shares the
    /// same single slot.
    /// </summary>
    private static readonly SemaphoreSlim locker = new SemaphoreSlim(1);

    public GlobalWorkflowSettingsDataAccessor(TMWebEntities entities) : base(entities) { }

     public async Task<GlobalWorkflowSettingsDto> GetAsync(CancellationToken cancellationToken = default)
     {
       var entity = await GetEntityAsync(true, cancellationToken);

       return new GlobalWorkflowSettingsDto(entity);
     }
     public async Task<GlobalWorkflowSettingsDto> SetAsync(GlobalWorkflowSettingsDto settingsToSet, CancellationToken cancellationToken = default)
     {
       // The entity is tracked, so the values ExportToEntity writes onto it are persisted by the
       // save below.
       var entity = await GetEntityAsync(false, cancellationToken);

       settingsToSet.ExportToEntity(entity);

       await Entities.SaveChangesAsync(cancellationToken);

       return new GlobalWorkflowSettingsDto(entity);
     }

     private async Task<GlobalWorkflowSettingsEntity> GetEntityAsync(bool asNoTracking, CancellationToken cancellationToken = default)
     {
       // The wait sits outside the try block, so Release runs only after the lock was actually
       // acquired. A cancellation during the wait throws without releasing.
       await locker.WaitAsync(cancellationToken);

       try
       {
         return await GetEntityWithoutLockAsync(asNoTracking, cancellationToken);
       }
       finally
       {
         locker.Release();
       }
     }

     private async Task<GlobalWorkflowSettingsEntity> GetEntityWithoutLockAsync(bool asNoTracking, CancellationToken cancellationToken = default)
     {
       // Returns the first settings row in the table, or null when the table is empty.
       var entity = await GetQueryable(asNoTracking).FirstOrDefaultAsync(cancellationToken);

       if (entity == null)
       {
         // In this branch the returned entity was just added to the context, so it is tracked even
         // when asNoTracking was requested.
         entity = Entities.GlobalWorkflowSettings.Add(GenerateDefaultSettings());
         await Entities.SaveChangesAsync(cancellationToken);
       }

       return entity;
     }

     /// <summary>
     /// All four workflow kinds start enabled, with preexamination, examination and approval turned
     /// off and no default absence cause.
     /// </summary>
     private static GlobalWorkflowSettingsEntity GenerateDefaultSettings()
     {
       return new GlobalWorkflowSettingsEntity()
       {
         TimeBookingSupplementIsEnabled = true,
         TimeBookingSupplementIsPreexaminationActivated = false,
         TimeBookingSupplementIsExaminationActivated = false,
         TimeBookingSupplementIsApprovalActivated = false,
         TimeBookingDeleteIsEnabled = true,
         TimeBookingDeleteIsPreexaminationActivated = false,
         TimeBookingDeleteIsExaminationActivated = false,
         TimeBookingDeleteIsApprovalActivated = false,
         AbsenceLeaveIsEnabled = true,
         AbsenceLeaveIsPreexaminationActivated = false,
         AbsenceLeaveIsExaminationActivated = false,
         AbsenceLeaveIsApprovalActivated = false,
         AbsenceLeaveDefaultAbsenceCause = null,
         AbsenceLeaveDefaultAbsenceCauseId = null,
         AbsenceOvertimeCompensationIsEnabled = true,
         AbsenceOvertimeCompensationIsPreexaminationActivated = false,
         AbsenceOvertimeCompensationIsExaminationActivated = false,
         AbsenceOvertimeCompensationIsApprovalActivated = false,
         AbsenceOvertimeCompensationDefaultAbsenceCause = null,
         AbsenceOvertimeCompensationDefaultAbsenceCauseId = null,
       };
     }

     private IQueryable<GlobalWorkflowSettingsEntity> GetQueryable(bool asNoTracking)
     {
       var queryable = Entities.GlobalWorkflowSettings.AsQueryable();

       if (asNoTracking)
       {
         queryable = queryable.AsNoTracking();
       }

       return queryable;
     }
   }
}
