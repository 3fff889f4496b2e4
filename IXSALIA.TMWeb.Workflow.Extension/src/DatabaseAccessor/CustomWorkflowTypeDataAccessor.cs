/*
 * Reads and writes custom absence workflow types and their per-type settings through the shared
 * TMWebEntities context. Creating a type builds an entity with disabled defaults, saves it, then
 * reads it back with Settings included, so the returned DTO reflects what was stored. Editing is
 * refused once any custom absence workflow references the type. Deleting runs in a ReadCommitted
 * transaction and removes those referencing workflows along with the type. Every lookup goes
 * through one query builder that switches change tracking and eager loading of Settings, and an
 * unknown id raises CustomWorkflowTypeNotFoundException.
 */
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor
{
  public class CustomWorkflowTypeDataAccessor : BaseDataAccessor, ICustomWorkflowTypeDataAccessor
  {
    public CustomWorkflowTypeDataAccessor(TMWebEntities entities) : base(entities) { }

     public async Task<CustomAbsenceWorkflowTypeDto> CreateCustomAbsenceWorkflowTypeAsync(CreateCustomAbsenceWorkflowTypeDto createCustomAbsenceWorkflowTypeDto,
      CancellationToken cancellationToken)
     {
       // The new type carries a new settings entity on its Settings navigation, so adding the type
       // adds that settings row too, and both are written by the single save below.
       var entityToGenerate = GenerateDefaultCustomAbsenceWorkflowTypeEntity(createCustomAbsenceWorkflowTypeDto);

       var createdEntity = Entities.CustomAbsenceWorkflowTypes.Add(entityToGenerate);

       await Entities.SaveChangesAsync(cancellationToken);

       // The id is set on the entity once the save completes. Reading it again by that id,
       // untracked and with Settings, returns the stored state rather than the in-memory object.
       return await GetCustomAbsenceWorkflowTypeAsync(createdEntity.Id, cancellationToken);
     }

    public async Task<IEnumerable<CustomAbsenceWorkflowTypeDto>> GetAllCustomAbsenceWorkflowTypesAsync(CancellationToken cancellationToken)
     {
       // Entities are only mapped to DTOs here, so they are not tracked, and Settings is loaded in
       // the same query.
       var entities = await GetQueryableForCustomAbsenceWorkflowTypes(true, true).ToListAsync(cancellationToken);

       return entities.Select((entity) => new CustomAbsenceWorkflowTypeDto(entity)).ToList();
     }

    public async Task<CustomAbsenceWorkflowTypeDto> GetSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId,
       CancellationToken cancellationToken)
    {
      var entity = await GetCustomAbsenceWorkflowTypeAsEntityAsync(workflowTypeId, true, true, cancellationToken);
      return new CustomAbsenceWorkflowTypeDto(entity);
    }

     public async Task<CustomAbsenceWorkflowTypeDto> SaveSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CustomAbsenceWorkflowTypeDto customAbsenceWorkflowType,
      CancellationToken cancellationToken)
     {
       // The guard runs before anything is loaded: if any workflow already uses this type, the
       // method throws and nothing is changed.
       var isEditable = await IsCustomAbsenceWorkflowTypeEditable(workflowTypeId, cancellationToken);

       if (!isEditable)
       {
         throw new CustomWorkflowTypeCanNotBeEditedException();
       }

       // The entity is tracked so that SaveChanges detects the property changes below. Settings is
       // not loaded, because this method does not change it, and the DTO returned at the end is
       // built from this same entity.
       var entityToSave = await GetCustomAbsenceWorkflowTypeAsEntityAsync(workflowTypeId, false, false, cancellationToken);

       entityToSave.IsCommentRequired = customAbsenceWorkflowType.IsCommentRequired;
       entityToSave.IsDeclarationOfNumberOfHoursPossible = customAbsenceWorkflowType.IsDeclarationOfNumberOfHoursPossible;
       entityToSave.IsDeclarationOfPeriodPossible = customAbsenceWorkflowType.IsDeclarationOfPeriodPossible;
       entityToSave.Name = customAbsenceWorkflowType.Name;

       // Maps the model enum onto the entity enum. Any value other than One or Period, such as an
       // out-of-range cast, is saved as Period, the same default a new type gets.
       switch (customAbsenceWorkflowType.DefaultForAffectedDays)
       {
         case Model.CustomWorkflowType.AffectedDaysType.One:
           entityToSave.DefaultForAffectedDays = TMWebEntityModel.Workflow.Settings.AffectedDaysType.One;
           break;
         case Model.CustomWorkflowType.AffectedDaysType.Period:
           entityToSave.DefaultForAffectedDays = TMWebEntityModel.Workflow.Settings.AffectedDaysType.Period;
           break;
         default:
           entityToSave.DefaultForAffectedDays = TMWebEntityModel.Workflow.Settings.AffectedDaysType.Period;
           break;
       }

       await Entities.SaveChangesAsync(cancellationToken);

       return new CustomAbsenceWorkflowTypeDto(entityToSave);
     }

     /// <summary>
     /// Returns true only when no CustomAbsenceWorkflow row has this CustomWorkflowTypeId. The
     /// query is untracked and stops at the first match.
     /// </summary>
     public async Task<bool> IsCustomAbsenceWorkflowTypeEditable(long workflowTypeId,
      CancellationToken cancellationToken)
     {
       //Wenn es keinen Workflow dieses Worksflowtypes gibt darf bearbeitet werden
       return await Entities.CustomAbsenceWorkflows.AsNoTracking().FirstOrDefaultAsync(entity => entity.CustomWorkflowTypeId == workflowTypeId, cancellationToken) == null;
     }

     /// <summary>
     /// Each settings DTO is built from a type entity whose Settings was eagerly loaded by the
     /// query, giving one entry per custom absence workflow type.
     /// </summary>
     public async Task<GlobalCustomWorkflowTypeSettingsDto> GetAllCustomWorkflowTypeSettingsAsync(CancellationToken cancellationToken)
     {
       var query = GetQueryableForCustomAbsenceWorkflowTypes(true, true);
       var entities = await query.ToListAsync(cancellationToken);

       var result = new GlobalCustomWorkflowTypeSettingsDto()
       {
         AbsenceSettings = entities.Select((entity) => new CustomAbsenceConcreteWorkflowSettingsDto(entity)).ToList()
       };

       return result;
     }

     public async Task<GlobalCustomWorkflowTypeSettingsDto> SaveAllCustomWorkflowTypeSettingsAsync(SaveCustomWorkflowTypeSettingsDto customWorkflowTypeSettings,
       CancellationToken cancellationToken)
     {
       // All settings rows are loaded tracked and matched to the incoming entries by Id in memory.
       // An incoming Id with no row is skipped, so no rows are inserted. If the same Id appears
       // twice, both entries write to one entity and the later one wins.
       var customAbsenceWorkflowTypeSettings = await Entities.CustomAbsenceWorkflowTypeSettings.ToListAsync();

       foreach(var absenceSetting in customWorkflowTypeSettings.AbsenceSettings)
       {
         var absenceSettingEntity = customAbsenceWorkflowTypeSettings.FirstOrDefault((entity) => entity.Id == absenceSetting.Id);

         if (absenceSettingEntity != null)
         {
           // A null DefaultAbsenceCause clears the stored cause id.
           absenceSettingEntity.DefaultAbsenceCauseId = absenceSetting.DefaultAbsenceCause?.Id;

           absenceSettingEntity.IsEnabled = absenceSetting.IsEnabled;
           absenceSettingEntity.IsApprovalActivated = absenceSetting.IsApprovalActivated;
           absenceSettingEntity.IsExaminationActivated = absenceSetting.IsExaminationActivated;
           absenceSettingEntity.IsPreexaminationActivated = absenceSetting.IsPreexaminationActivated;
         }
       }

       await Entities.SaveChangesAsync(cancellationToken);

       // The result is read again from the database, not built from the incoming DTO.
       return await GetAllCustomWorkflowTypeSettingsAsync(cancellationToken);
     }

     public async Task<bool> IsAtLeastOneCustomAbsenceWorkflowTypeActivatedAsync(CancellationToken cancellationToken)
     {
       // Returns false when no settings rows exist at all.
       return await Entities.CustomAbsenceWorkflowTypeSettings.AnyAsync(entity => entity.IsEnabled, cancellationToken);
     }

     public async Task<CustomAbsenceWorkflowTypeDto> DeleteCustomAbsenceWorkflowTypeAsync(long workflowTypeId,
       CancellationToken cancellationToken)
     {
       // The lookup, the workflow query and the single save all run inside the wrapper's
       // ReadCommitted transaction.
       return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(async () =>
       {
         // The entity is tracked so that Remove can act on it. Settings is included so the DTO
         // snapshot built next, before anything is removed, holds the full state of the deleted
         // type.
         var entityToDelete = await GetCustomAbsenceWorkflowTypeAsEntityAsync(workflowTypeId, false, true, cancellationToken);

         var deleted = new CustomAbsenceWorkflowTypeDto(entityToDelete);

         // Workflows that reference the type are removed in the same save as the type itself.
         var workflowsToDelete = await Entities.CustomAbsenceWorkflows.Where(workflow => workflow.CustomWorkflowTypeId == workflowTypeId).ToListAsync(cancellationToken);
         Entities.CustomAbsenceWorkflows.RemoveRange(workflowsToDelete);

         Entities.CustomAbsenceWorkflowTypes.Remove(entityToDelete);

         await Entities.SaveChangesAsync(cancellationToken);

         return deleted;
       });
     }

     public async Task<CustomAbsenceWorkflowTypeDto> GetCustomAbsenceWorkflowTypeAsync(long id, CancellationToken cancellationToken)
     {
       var entity = await GetCustomAbsenceWorkflowTypeAsEntityAsync(id, true, true, cancellationToken);
       return new CustomAbsenceWorkflowTypeDto(entity);
     }

     /// <summary>
     /// Never returns null: if no row has the id, it throws with that id.
     /// </summary>
     private async Task<CustomAbsenceWorkflowTypeEntity> GetCustomAbsenceWorkflowTypeAsEntityAsync(long customAbsenceWorkflowTypeId, bool asNoTracking, bool includeSettings,
       CancellationToken cancellationToken = default)
     {
       return await GetQueryableForCustomAbsenceWorkflowTypes(asNoTracking, includeSettings).FirstOrDefaultAsync((x) => x.Id == customAbsenceWorkflowTypeId, cancellationToken)
         ?? throw new CustomWorkflowTypeNotFoundException(customAbsenceWorkflowTypeId);
     }

     /// <summary>
     /// Untracked queries serve read-only paths, and tracked ones serve paths that modify or remove
     /// the entity. Include adds the Settings navigation to the same query.
     /// </summary>
     private IQueryable<CustomAbsenceWorkflowTypeEntity> GetQueryableForCustomAbsenceWorkflowTypes(bool asNoTracking, bool includeSettings)
     {
       var result = Entities.CustomAbsenceWorkflowTypes.AsQueryable();

       if (asNoTracking)
       {
         result = result.AsNoTracking();
       }

       if (includeSettings)
       {
         result = result.Include(entity => entity.Settings);
       }

       return result;
     }

     /// <summary>
     /// A new type defaults to Period, has every flag off, and gets a settings row that is fully
     /// disabled. It stays disabled until its settings are saved through
     /// SaveAllCustomWorkflowTypeSettingsAsync.
     /// </summary>
     private CustomAbsenceWorkflowTypeEntity GenerateDefaultCustomAbsenceWorkflowTypeEntity(CreateCustomAbsenceWorkflowTypeDto template)
     {
       var newEntity = new CustomAbsenceWorkflowTypeEntity()
       {
         Name = template.Name,
         DefaultForAffectedDays = TMWebEntityModel.Workflow.Settings.AffectedDaysType.Period,
         IsDeclarationOfNumberOfHoursPossible = false,
         IsDeclarationOfPeriodPossible = false,
         IsCommentRequired = false
       };

       var settings = new CustomAbsenceWorkflowTypeSettingsEntity()
       {
         IsApprovalActivated = false,
         IsEnabled = false,
         IsExaminationActivated = false,
         IsPreexaminationActivated = false,
       };

       newEntity.Settings = settings;

       return newEntity;
     }
   }
}
