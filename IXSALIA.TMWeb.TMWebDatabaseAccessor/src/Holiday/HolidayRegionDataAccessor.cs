/*
 * Creates, reads, edits and deletes holiday regions in the shared TMWebEntities context and
 * answers whether a region exists, is assigned to staff or is the default. Single-region
 * operations load through GetEntityAsync, which throws HolidayRegionNotFoundException for an
 * unknown id. Reads load untracked, while edit and delete load tracked entities so that
 * SaveChangesAsync writes their changes. Create and edit validate the name with CheckName before
 * touching the context.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;
using System.Linq;
using System.Threading;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Holiday
{
    /// <summary>
    /// Accesses the holiday regions table in the TMWeb data base.
    /// </summary>
    public class HolidayRegionDataAccessor : BaseDataAccessor, IHolidayRegionDataAccessor
    {
        /// <summary>
        /// The context goes to the base class and is reached as Entities by every method here.
        /// </summary>
        public HolidayRegionDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <inheritdoc />
        public async Task<HolidayRegionDto> CreateHolidayRegionAsync(CreateHolidayRegionDto holidayRegionToCreate,
                                                                     CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayRegionToCreate);

            // Rejects a null, empty or over-50-character name before anything is added to the
            // context.
            CheckName(holidayRegionToCreate.Name);

            // IsDefault is forced to false, so a region created here never becomes the default;
            // GetIdOfDefaultHolidayRegionAsync only finds regions marked default by other means.
            var entity = new HolidayRegionEntity(holidayRegionToCreate) { IsDefault = false };

            Entities.HolidayRegions.Add(entity);

            await Entities.SaveChangesAsync(cancellationToken);

            return entity.ToDto();
        }
        
        /// <inheritdoc />
        public async Task<HolidayRegionDto> GetHolidayRegionAsync(long id, CancellationToken cancellationToken = default)
        {
            HolidayRegionEntity holidayRegionEntity = await GetEntityAsync(id, asNoTracking: true, cancellationToken);
            return holidayRegionEntity.ToDto();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<HolidayRegionDto>> GetHolidayRegionsAsync(CancellationToken cancellationToken = default)
        {
            // Loads all regions untracked; an empty table yields an empty list.
            List<HolidayRegionEntity> holidayRegionEntities =
                await GetHolidayRegionQueryable(asNoTracking: true).ToListAsync(cancellationToken);

            return holidayRegionEntities.Select(entity => entity.ToDto()).ToList();
        }

        /// <inheritdoc />
        public async Task<HolidayRegionDto> EditHolidayRegionAsync(EditHolidayRegionDto holidayRegionToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayRegionToEdit);
            // The name is checked before loading, so an invalid name fails even when the id does
            // not exist.
            CheckName(holidayRegionToEdit.Name);

            HolidayRegionEntity holidayRegionEntity =
                await GetEntityAsync(holidayRegionToEdit.Id, asNoTracking: false, cancellationToken);

            // Copies the edited values into the tracked entity; because it is tracked, the save
            // below writes them.
            holidayRegionEntity.ImportEditHolidayRegionDto(holidayRegionToEdit);

            await Entities.SaveChangesAsync(cancellationToken);

            return holidayRegionEntity.ToDto();
        }

        /// <inheritdoc />
        public async Task<HolidayRegionDto> DeleteHolidayRegionAsync(long id, CancellationToken cancellationToken = default)
        {
            HolidayRegionEntity holidayRegionEntity = await GetEntityAsync(id, asNoTracking: false, cancellationToken);

            // Converted before removal so the caller still gets the deleted region's data.
            HolidayRegionDto holidayRegionToDeleteAsDto = holidayRegionEntity.ToDto();

            Entities.HolidayRegions.Remove(holidayRegionEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return holidayRegionToDeleteAsDto;
        }

        /// <inheritdoc />
        public async Task<long?> GetIdOfDefaultHolidayRegionAsync(CancellationToken cancellationToken = default)
            => (await Entities.HolidayRegions.FirstOrDefaultAsync(entity => entity.IsDefault, cancellationToken))?.Id;

        /// <inheritdoc />
        public Task<bool> IsHolidayRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default) 
            => Entities.HolidayRegions.AnyAsync(entity => entity.Id == holidayRegionId, cancellationToken);
        
        /// <inheritdoc />
        public Task<bool>
            IsAssignedAsync(long holidayRegionId, CancellationToken cancellationToken = default)
            => Entities.HolidayRegionAssignmentsToStaff.AnyAsync(
                assignmentEntity => assignmentEntity.HolidayRegionId == holidayRegionId, cancellationToken);
        
        private async Task<HolidayRegionEntity>
            GetEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            HolidayRegionEntity holidayRegionEntity =
                await GetHolidayRegionQueryable(asNoTracking)
                        .FirstOrDefaultAsync(x => x.Id == id, cancellationToken);

            if (holidayRegionEntity == null)
            {
                throw new HolidayRegionNotFoundException(id);
            }

            return holidayRegionEntity;
        }

        /// <summary>
        /// Untracked queries serve reads only; an entity must be tracked when it is changed or
        /// removed.
        /// </summary>
        private IQueryable<HolidayRegionEntity> GetHolidayRegionQueryable(bool asNoTracking)
        {
            IQueryable<HolidayRegionEntity> queryable = Entities.HolidayRegions;

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }
        
        private static void CheckName(string name)
        {
            // Valid names have 1 to 50 characters: null or "" fails, as does a 51-character name,
            // while a 50-character one passes; the message embeds the name as given.
            if (string.IsNullOrEmpty(name) || name.Length > 50 || name.Length <= 0)
            {
                throw new HolidayRegionInvalidException( $"name {name} of holiday region is invalid");
            }
        }
    }
}
