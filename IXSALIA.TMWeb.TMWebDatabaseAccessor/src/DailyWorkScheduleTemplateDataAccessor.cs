/*
 * Creates, reads, replaces and deletes daily work schedule templates through the Entity Framework
 * context, converting between entities and DTOs. All reads go through one shared query that
 * eager-loads the template's period configurations, four kinds of break definitions and violation
 * settings. Plain reads skip change tracking, while edit and delete load tracked entities. Edit
 * and delete run inside a ReadCommitted transaction wrapper and first mark the template's child
 * rows for deletion through a shared helper. An unknown id raises a not-found exception.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class DailyWorkScheduleTemplateDataAccessor : BaseDataAccessor, IDailyWorkScheduleTemplateDataAccessor
    {
        public DailyWorkScheduleTemplateDataAccessor(TMWebEntities entities)
            : base(entities) { }

        public async Task<DailyWorkScheduleTemplateDto> CreateDailyWorkScheduleTemplateAsync(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate,
            CancellationToken cancellationToken = default)
        {
            // Add returns the entity it was given, now tracked as Added, so converting it after
            // SaveChangesAsync lets the DTO reflect values set during the save.
            var dailyWorkScheduleTemplateEntity = new DailyWorkScheduleTemplate(dailyWorkScheduleTemplate);
            var createdDailyWorkScheduleTemplate = Entities.DailyWorkScheduleTemplates.Add(dailyWorkScheduleTemplateEntity);
            await Entities.SaveChangesAsync(cancellationToken);
            return createdDailyWorkScheduleTemplate.ToDto();
        }

        public async Task<IEnumerable<DailyWorkScheduleTemplateDto>> GetDailyWorkScheduleTemplatesAsync(CancellationToken cancellationToken = default)
        {
            // Loads every template with its children in one query, then converts to DTOs in memory
            // after ToListAsync.
            var dailyWorkScheduleTemplates = await GetDailyWorkScheduleTemplateQueryable(true).ToListAsync(cancellationToken);

            return dailyWorkScheduleTemplates.Select(entity => entity.ToDto()).ToList();
        }

        public async Task<DailyWorkScheduleTemplateDto> GetDailyWorkScheduleTemplateAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default)
        {
            // The helper throws for an unknown id, so ToDto is never called on null.
            return (await GetDailyWorkScheduleTemplateAsEntityAsync(dailyWorkScheduleTemplateId, true, cancellationToken)).ToDto();
        }

        public async Task<DailyWorkScheduleTemplateDto> EditDailyWorkScheduleTemplateAsync(DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate,
            CancellationToken cancellationToken = default)
        {
            Func<Task<DailyWorkScheduleTemplateDto>> asyncDailyWorkScheduleTemplateEdit =
                async () =>
                {
                    var dailyWorkScheduleTemplateId = dailyWorkScheduleTemplate.Id;
                    // Loaded with tracking so that the removals and imported values are picked up
                    // by SaveChangesAsync.
                    var dailyWorkScheduleTemplateToEdit = await GetDailyWorkScheduleTemplateAsEntityAsync(dailyWorkScheduleTemplateId
                        , false, cancellationToken);

                    // Existing child rows are marked for deletion before ImportDto runs, so after
                    // the save no previously stored child remains unless ImportDto adds it back.
                    DeleteDependentEntitiesOfOfDailyWorkScheduleTemplate(dailyWorkScheduleTemplateToEdit);
                    dailyWorkScheduleTemplateToEdit.ImportDto(dailyWorkScheduleTemplate);

                    await Entities.SaveChangesAsync(cancellationToken);
                    return dailyWorkScheduleTemplateToEdit.ToDto();
                };

            // Load, child deletion, import and save run as one unit through the transaction
            // wrapper at ReadCommitted isolation.
            return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(asyncDailyWorkScheduleTemplateEdit);
        }

        public async Task<DailyWorkScheduleTemplateDto> DeleteDailyWorkScheduleTemplateAsync(long dailyWorkScheduleTemplateId,
            CancellationToken cancellationToken = default)
        {
            Func<Task<DailyWorkScheduleTemplateDto>> asyncDailyWorkScheduleTemplateDelete = async () =>
            {
                var dailyWorkScheduleTemplateToRemove = await GetDailyWorkScheduleTemplateAsEntityAsync(dailyWorkScheduleTemplateId,
                    false, cancellationToken);
                // The DTO is built before the children are removed, while the entity's loaded
                // collections still hold them; removing a child also takes it out of its collection.
                var dailyWorkScheduleTemplateToRemoveAsDto = dailyWorkScheduleTemplateToRemove.ToDto();
                DeleteDependentEntitiesOfOfDailyWorkScheduleTemplate(dailyWorkScheduleTemplateToRemove);

                // The parent is removed in the same change set as its children, so one
                // SaveChangesAsync deletes them all.
                Entities.DailyWorkScheduleTemplates.Remove(dailyWorkScheduleTemplateToRemove);
                await Entities.SaveChangesAsync(cancellationToken);

                // Returns the snapshot taken before deletion, not the removed entity.
                return dailyWorkScheduleTemplateToRemoveAsDto;
            };

            return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(asyncDailyWorkScheduleTemplateDelete);
        }

        /// <summary>
        /// Only tests presence, without loading the template or its children.
        /// </summary>
        public Task<bool> IsDailyWorkScheduleTemplateExistingAsync(long dailyWorkScheduleTemplateId, CancellationToken cancellationToken = default)
        {
            return Entities.DailyWorkScheduleTemplates.AnyAsync(x => x.Id == dailyWorkScheduleTemplateId, cancellationToken);
        }

        /// <summary>
        /// Marks each item of five loaded child collections as Deleted. Nothing is written until
        /// the caller saves, and the template must come tracked from the shared query so these
        /// collections are populated.
        /// </summary>
        private void DeleteDependentEntitiesOfOfDailyWorkScheduleTemplate(DailyWorkScheduleTemplate dailyWorkScheduleTemplate)
        {
            Entities.DailyWorkScheduleTemplateWorkingTimePeriodConfigurations.RemoveRange(dailyWorkScheduleTemplate.WorkingTimePeriodConfigurations);
            Entities.FixedBreakDefinition.RemoveRange(dailyWorkScheduleTemplate.DefinedFixedBreaks);
            Entities.FlexibleBreakDefinition.RemoveRange(dailyWorkScheduleTemplate.DefinedFlexibleBreaks);
            Entities.WorkingTimeDependingBreakDefinition.RemoveRange(dailyWorkScheduleTemplate.DefinedWorkingHoursDependingBreaks);
            Entities.WorkingDayBreakDefinition.RemoveRange(dailyWorkScheduleTemplate.DefinedWorkingDayBreaks);
        }

        private IQueryable<DailyWorkScheduleTemplate> GetDailyWorkScheduleTemplateQueryable(bool asNoTracking)
        {
            // Eager-loading six navigations lets ToDto and the deletion helper see all children
            // without further queries.
            IQueryable<DailyWorkScheduleTemplate> queryable = Entities.DailyWorkScheduleTemplates.Include(x => x.WorkingTimePeriodConfigurations)
                .Include(x => x.DefinedFixedBreaks)
                .Include(x => x.DefinedFlexibleBreaks)
                .Include(x => x.DefinedWorkingHoursDependingBreaks)
                .Include(x => x.DefinedWorkingDayBreaks)
                .Include(x => x.ViolationSettings);

            // Edit and delete pass false because they change the loaded entity.
            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }
            return queryable;
        }

        private async Task<DailyWorkScheduleTemplate> GetDailyWorkScheduleTemplateAsEntityAsync(long id,
            bool asNoTracking, CancellationToken cancellationToken = default)
        {
            // FirstOrDefaultAsync yields null for an unknown id, which the ?? turns into
            // DailyWorkScheduleTemplateNotFoundException.
            return await GetDailyWorkScheduleTemplateQueryable(asNoTracking).FirstOrDefaultAsync(x => x.Id == id, cancellationToken)
                ?? throw new DailyWorkScheduleTemplateNotFoundException(id);
        }
    }
}
