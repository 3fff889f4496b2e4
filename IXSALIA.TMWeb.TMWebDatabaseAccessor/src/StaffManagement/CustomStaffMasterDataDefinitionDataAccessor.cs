/*
 * Creates, reads, edits, deletes and counts custom staff master data definitions stored through
 * the shared entity context, and exchanges them as DTOs. Every lookup by ID goes through
 * GetCustomStaffMasterDataDefinitionEntityAsync, which throws InvalidOperationException when no
 * row matches. Reads ask it for an untracked entity. Edit and delete ask for a tracked one, so the
 * change or removal is written by the following SaveChangesAsync. IsNameAlreadyUsedAsync and
 * GetAmountOfDefinitionsAsync let callers check names and counts before writing, but the writing
 * methods themselves perform no such checks.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.StaffManagement
{
    ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor"/>
    public class CustomStaffMasterDataDefinitionDataAccessor
        : BaseDataAccessor
        , ICustomStaffMasterDataDefinitionDataAccessor
    {

        #region Constructor

        ///<summary>
        /// Initializes the <see cref="CustomStaffMasterDataDefinitionDataAccessor"/>
        ///</summary>
        ///<param name="entities"></param>
        public CustomStaffMasterDataDefinitionDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        #endregion

        #region Methods

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.CreateDefinitionAsync"/>
        public async Task<CustomStaffMasterDataDefinitionDto> CreateDefinitionAsync(
            CustomStaffMasterDataDefinitionDto definitionToCreate,
            CancellationToken cancellationToken = default
            )
        {
            // Throws before anything is added to the context.
            CheckUtils.EnsureNotNull(definitionToCreate);

            var definition = new CustomStaffMasterDataDefinition(definitionToCreate);

            // Nothing reaches the database until SaveChangesAsync. If the save fails, the entity
            // stays in the context as added.
            Entities.CustomStaffMasterDataDefinitions.Add(definition);
            await Entities.SaveChangesAsync(cancellationToken);

            // Converted after saving, so the DTO reflects the entity's state once the save has
            // completed.
            return definition.ToDto();
        }

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.GetDefinitionsAsync"/>
        public async Task<IEnumerable<CustomStaffMasterDataDefinitionDto>> GetDefinitionsAsync(
            CancellationToken cancellationToken = default
            )
        {
            // Loads every definition with no filter or paging. Mapping to DTOs happens in memory
            // afterwards, because ToDto runs as ordinary code and is not part of the query.
            var definitions = await Entities.CustomStaffMasterDataDefinitions
                .ToListAsync(cancellationToken);
            // ToList builds the list now, so the caller gets finished DTOs rather than a deferred
            // query.
            var dtoDefinitions = definitions.Select(entity => entity.ToDto()).ToList();

            return dtoDefinitions;
        }

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.GetDefinitionAsync"/>
        public async Task<CustomStaffMasterDataDefinitionDto> GetDefinitionAsync(
            long definitionId,
            CancellationToken cancellationToken = default
            )
        {
            // Read-only, so the entity is not tracked; an unknown ID throws rather than returning
            // null.
            var definitionEntity = await GetCustomStaffMasterDataDefinitionEntityAsync(
                definitionId
                , asNoTracking: true
                , cancellationToken
                );

            return definitionEntity.ToDto();
        }

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.EditDefinitionAsync"/>
        public async Task<CustomStaffMasterDataDefinitionDto> EditDefinitionAsync(
            CustomStaffMasterDataDefinitionDto definitionToEdit,
            CancellationToken cancellationToken = default
            )
        {
            CheckUtils.EnsureNotNull(definitionToEdit);

            // Must be tracked: ImportDto changes the loaded entity, and only tracked changes are
            // written by SaveChangesAsync. The row is chosen by definitionToEdit.Id.
            var definitionToEditEntity = await GetCustomStaffMasterDataDefinitionEntityAsync(
                definitionToEdit.Id
                , asNoTracking: false
                , cancellationToken
                );
            definitionToEditEntity.ImportDto(definitionToEdit);

            await Entities.SaveChangesAsync(cancellationToken);

            return definitionToEditEntity.ToDto();
        }

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.DeleteDefinitionAsync"/>
        public async Task<CustomStaffMasterDataDefinitionDto> DeleteDefinitionAsync(
            long definitionId,
            CancellationToken cancellationToken = default
            )
        {
            var definitionToRemoveEntity = await GetCustomStaffMasterDataDefinitionEntityAsync(
                definitionId
                , asNoTracking: false
                , cancellationToken
                );

            // Converted before Remove and save, so the caller gets the values the deleted row had.
            var definitionToRemove = definitionToRemoveEntity.ToDto();
            Entities.CustomStaffMasterDataDefinitions.Remove(definitionToRemoveEntity);

            await Entities.SaveChangesAsync(cancellationToken);

            return definitionToRemove;
        }

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.IsNameAlreadyUsedAsync"/>
        public async Task<bool> IsNameAlreadyUsedAsync(
            string name,
            long? excludedDefinition = null,
            CancellationToken cancellationToken = default
            )
        {
            // The query is composed here and runs only at AnyAsync, as a single database check.
            var query = Entities.CustomStaffMasterDataDefinitions
                .Where(definition => definition.Name == name);

            // Lets a definition being edited keep its own name. For example, with definition 5
            // named "Size", the call IsNameAlreadyUsedAsync("Size", 5) ignores row 5 and returns
            // true only if another row has that name.
            if (excludedDefinition != null) {
                query = query.Where(definition => definition.Id != excludedDefinition.Value);
            }

            return await query.AnyAsync(cancellationToken);
        }

        ///<inheritdoc cref="ICustomStaffMasterDataDefinitionDataAccessor.GetAmountOfDefinitionsAsync"/>
        public Task<int> GetAmountOfDefinitionsAsync(
            CancellationToken cancellationToken = default
            )
        {
            // Returns EF's task directly without awaiting, so the count runs as one database
            // query.
            return Entities.CustomStaffMasterDataDefinitions.CountAsync(cancellationToken);
        }

        ///<summary>
        /// Get a <see cref="CustomStaffMasterDataDefinition"/> by the <paramref name="definitionId"/>.
        ///</summary>
        ///<param name="definitionId">The ID of the definition to get.</param>
        ///<param name="asNoTracking">Flag value that indicates whether the entity should be queried without caching.</param>
        ///<param name="cancellationToken">The optional token used to cancel the operation.</param>
        ///<returns>The found <see cref="CustomStaffMasterDataDefinition"/> for the <paramref name="definitionId"/>.</returns>
        ///<exception cref="InvalidOperationException">No custom staff master data definition found for the ID.</exception>
        private async Task<CustomStaffMasterDataDefinition> GetCustomStaffMasterDataDefinitionEntityAsync(
            long definitionId,
            bool asNoTracking,
            CancellationToken cancellationToken = default
            )
        {
            IQueryable<CustomStaffMasterDataDefinition> query = Entities.CustomStaffMasterDataDefinitions;
            // Untracked results are not added to the context, so changing them has no effect on a
            // later save.
            if (asNoTracking) {
                query = query.AsNoTracking();
            }

            // Ids are matched with FirstOrDefaultAsync, which returns the first match and does not
            // check whether the id is unique.
            var customStaffMasterDataDefinition = await query.FirstOrDefaultAsync(
                definition => definition.Id == definitionId
                , cancellationToken
                );

            if (customStaffMasterDataDefinition == null) {
                // Thrown with no message, so the exception does not carry the missing ID.
                throw new InvalidOperationException();
            }

            return customStaffMasterDataDefinition;
        }

        #endregion

    }
}
