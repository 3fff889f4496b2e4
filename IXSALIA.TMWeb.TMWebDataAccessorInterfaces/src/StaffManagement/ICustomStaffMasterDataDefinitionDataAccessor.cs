using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.StaffManagement
{
    /// <summary>
    /// Data accessor for the manipulation of custom staff master data definitions.
    /// </summary>
    public interface ICustomStaffMasterDataDefinitionDataAccessor
    {
        /// <summary>
        /// Creates a new staff master data definition.
        /// </summary>
        /// <param name="definitionToCreate">The definition to create.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The newly created staff master data definition.</returns>
        Task<CustomStaffMasterDataDefinitionDto> CreateDefinitionAsync(
            CustomStaffMasterDataDefinitionDto definitionToCreate, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets all available staff master data definition.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>All staff master data definitions.</returns>
        Task<IEnumerable<CustomStaffMasterDataDefinitionDto>> GetDefinitionsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the staff master data definitions with the passed id.
        /// </summary>
        /// <param name="definitionId">The id of the definition.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The staff master data definition with the passed if or null if no definition found.</returns>
        Task<CustomStaffMasterDataDefinitionDto> GetDefinitionAsync(long definitionId,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Edits a staff master data definition.
        /// </summary>
        /// <param name="definitionToEdit">The definition to edit.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The edited staff master data definition or null if no definition found.</returns>
        Task<CustomStaffMasterDataDefinitionDto> EditDefinitionAsync(CustomStaffMasterDataDefinitionDto definitionToEdit,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes a staff master data definition with the passed id.
        /// </summary>
        /// <param name="definitionId">The id of the definition to delete.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The deleted definition or null if no definition found.</returns>
        Task<CustomStaffMasterDataDefinitionDto> DeleteDefinitionAsync(long definitionId,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether a name is already used or not.
        /// </summary>
        /// <param name="name">The name to test.</param>
        /// <param name="excludedDefinition">
        /// The id of the custom staff master definemition which shall not be tested (this staff master data definition has the passed name already).
        /// </param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Whether the name is already used or not.</returns>
        Task<bool> IsNameAlreadyUsedAsync(string name, long? excludedDefinition = null,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Get the amount of available definitions.
        /// </summary>
        Task<int> GetAmountOfDefinitionsAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
