/*
 * Stores, reads, edits and removes holiday definitions through the Entity Framework context passed
 * to the base accessor. Writes turn a DTO into a tracked entity, save it, and return the entity
 * mapped back with ToDto. Reads go through HolidayDefinitionsWithDateDefinitions without change
 * tracking, load the rows, then map each one. The month-and-day queries match only definitions
 * whose date type is CustomHolidayDate. A lookup by id that finds nothing throws
 * HolidayDefinitionNotExistingException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Holiday
{
    public class
 HolidayDefinitionDataAccessor : BaseDataAccessor, IHolidayDefinitionDataAccessor
    {
        public HolidayDefinitionDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        public async Task<HolidayDefinitionDto> CreateHolidayDefinitionAsync(
            HolidayDefinitionDto holidayDefinition,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayDefinition);

            // A date definition is required. Without one the call throws before anything is added
            // to the context.
            if (holidayDefinition.DateDefinition == null)
            {
                throw new ArgumentNullException();
            }

            var entity = new TMWebEntityModel.Holiday.HolidayDefinition(holidayDefinition);
            
            // The DTO is built from the added entity after SaveChangesAsync, so it reflects any
            // values the store assigns on insert.
            var createdHolidayDefinition = Entities.HolidayDefinitions.Add(entity);
            await Entities.SaveChangesAsync(cancellationToken);

            return createdHolidayDefinition.ToDto();
        }

        public async Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsAsync(
            long? holidayRegionId = null,
            CancellationToken cancellationToken = default)
        {
            IQueryable<TMWebEntityModel.Holiday.HolidayDefinition> allHolidayDefinitionsQuery =
                Entities.HolidayDefinitionsWithDateDefinitions.AsNoTracking();

            // A null region id means no filter, so definitions from every region are returned.
            if (holidayRegionId.HasValue)
            {
                allHolidayDefinitionsQuery = allHolidayDefinitionsQuery.Where(
                    entity => entity.HolidayRegionId == holidayRegionId);
            }

            // ToDto runs in memory after the list is loaded, not inside the database query.
            return (await allHolidayDefinitionsQuery.ToListAsync(cancellationToken)).Select(
                entity => entity.ToDto()).ToList();
        }

        public async Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForRegionsAsync(
            IEnumerable<long> holidayRegionIds,
            CancellationToken cancellationToken = default)
        {
            // Definitions without a region are dropped first, and Contains becomes a
            // set-membership test in the query. An empty id list therefore returns an empty
            // result.
            return (await Entities.HolidayDefinitionsWithDateDefinitions.AsNoTracking()
                .Where(entity => entity.HolidayRegionId.HasValue)
                .Where(entity => holidayRegionIds
                     .Contains(entity.HolidayRegionId.Value))
                .ToListAsync(cancellationToken)).Select(entity => entity.ToDto())
              .ToList();
        }

        public async Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForDayAsync(
            int month,
            int day,
            long? holidayRegionId = null,
            CancellationToken cancellationToken = default)
        {
            // Other date types never match here, even if they fall on the same day. For example,
            // month 12 and day 25 return only custom-dated definitions stored as 12/25, optionally
            // limited to one region.
            IQueryable<TMWebEntityModel.Holiday.HolidayDefinition> allHolidayDefinitionsQuery =
                Entities.HolidayDefinitionsWithDateDefinitions;

            if (holidayRegionId.HasValue)
            {
                allHolidayDefinitionsQuery = allHolidayDefinitionsQuery.Where(
                    entity => entity.HolidayRegionId == holidayRegionId.Value);
            }

            return (await allHolidayDefinitionsQuery.AsNoTracking().Where(
                        entity =>
                            entity.DateDefinition.DateType == HolidayDateType.CustomHolidayDate && entity.DateDefinition.Month == month &&
                            entity.DateDefinition.Day == day).ToListAsync(cancellationToken))
                   .Select(entity => entity.ToDto()).ToList();
        }

        public async Task<HolidayDefinitionDto> GetHolidayDefinitionAsync(
            long id,
            CancellationToken cancellationToken = default)
        {
            TMWebEntityModel.Holiday.HolidayDefinition foundHolidayDefinition =
                await Entities.HolidayDefinitionsWithDateDefinitions.AsNoTracking().FirstOrDefaultAsync(
                    x => x.Id == id,
                    cancellationToken);
            if (foundHolidayDefinition == null)
            {
                throw new HolidayDefinitionNotExistingException();
            }

            return foundHolidayDefinition.ToDto();
        }

        /// <summary>
        /// The task from AnyAsync is returned directly, so no state machine is needed.
        /// </summary>
        public Task<bool> IsHolidayDefinitionAvailableForDayAsync(
            int month,
            int day,
            long? holidayRegionId = null,
            CancellationToken cancellationToken = default)
        {
            IQueryable<TMWebEntityModel.Holiday.HolidayDefinition> query =
                Entities.HolidayDefinitionsWithDateDefinitions.AsNoTracking();

            if (holidayRegionId.HasValue)
            {
                query = query.Where(
                    entity => entity.HolidayRegionId == holidayRegionId.Value);
            }

            // This predicate mirrors GetHolidayDefinitionsForDayAsync. Keep the two in step, or
            // the check and the list will disagree.
            return query.AnyAsync(
                x => x.DateDefinition.DateType == HolidayDateType.CustomHolidayDate && x.DateDefinition.Month == month &&
                     x.DateDefinition.Day == day,
                cancellationToken);
        }

        /// <summary>
        /// Counts definitions in every region, including those without a region.
        /// </summary>
        public Task<bool> IsAnyHolidayDefinitionExistingAsync(CancellationToken cancellationToken = default)
        {
            return Entities.HolidayDefinitions.AnyAsync(cancellationToken);
        }

        public Task<bool> IsAnyHolidayDefinitionInRegionExistingAsync(
            long holidayRegionId,
            CancellationToken cancellationToken = default)
        {
            // Definitions with a null region never match a concrete region id.
            return Entities.HolidayDefinitions.Where(entity => entity.HolidayRegionId == holidayRegionId)
                .AnyAsync(cancellationToken);
        }

        public async Task<HolidayDefinitionDto> EditHolidayDefinitionAsync(
            HolidayDefinitionDto holidayDefinitionToEdit,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayDefinitionToEdit);

            if (holidayDefinitionToEdit.DateDefinition == null)
            {
                throw new ArgumentNullException();
            }

            // The entity is loaded with tracking, unlike the read methods, so the changes
            // ImportDto makes are detected by SaveChangesAsync.
            TMWebEntityModel.Holiday.HolidayDefinition holidayDefinition =
                await Entities.HolidayDefinitionsWithDateDefinitions.FirstOrDefaultAsync(
                    x => x.Id == holidayDefinitionToEdit.Id,
                    cancellationToken);
            if (holidayDefinition == null)
            {
                throw new HolidayDefinitionNotExistingException();
            }

            holidayDefinition.ImportDto(holidayDefinitionToEdit);

            await Entities.SaveChangesAsync(cancellationToken);

            return holidayDefinition.ToDto();
        }

        public async Task DeleteAllHolidayDefinitionsAsync(CancellationToken cancellationToken = default)
        {
            // Passing the set itself makes RemoveRange enumerate the whole table, so every row is
            // loaded before the deletes are saved in one call.
            Entities.HolidayDefinitions.RemoveRange(Entities.HolidayDefinitions);
            await Entities.SaveChangesAsync(cancellationToken);
        }

        public async Task<HolidayDefinitionDto> DeleteHolidayDefinitionAsync(
            long id,
            CancellationToken cancellationToken = default)
        {
            // This lookup uses the plain set, so the date definition is not explicitly included
            // before the mapping below.
            TMWebEntityModel.Holiday.HolidayDefinition holidayDefinitionToDelete =
                await Entities.HolidayDefinitions.FirstOrDefaultAsync(x => x.Id == id, cancellationToken);
            if (holidayDefinitionToDelete == null)
            {
                throw new HolidayDefinitionNotExistingException();
            }

            // The DTO is captured before Remove, so the caller gets the data of the row that no
            // longer exists.
            HolidayDefinitionDto deletedHolidayDefinition = holidayDefinitionToDelete.ToDto();

            Entities.HolidayDefinitions.Remove(holidayDefinitionToDelete);
            await Entities.SaveChangesAsync(cancellationToken);

            return deletedHolidayDefinition;
        }
    }
}
