using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor
{
    /// <summary>
    /// Represents the interface of a data accessor for premium definitions.
    /// </summary>
    public interface IPremiumDefinitionDataAccessor
    {

        /// <summary>
        /// Queries all premium definitions.
        /// </summary>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An enumeration of instances of type <see cref="PremiumDefinitionDto"/>.</returns>
        Task<IEnumerable<PremiumDefinitionDto>> GetPremiumDefinitionsAsync(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries all minimum premium definitions.
        /// </summary>
        /// <param name="onlyActive">Determines whether the minimum premium definitions will be filtered for active at <see cref="System.DateTime.Now"/> or not.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An enumeration of instances of type <see cref="MinimumPremiumDefinitionDto"/>.</returns>
        Task<IEnumerable<MinimumPremiumDefinitionDto>> GetMinimumPremiumDefinitionsAsync(
            bool onlyActive = true,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries a premium definition with the specified ID.
        /// </summary>
        /// <param name="premiumDefinitionId">The ID of the premium definition to search.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An instance of type <see cref="PremiumDefinitionDto"/>.</returns>
        Task<PremiumDefinitionDto> GetPremiumDefinitionAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates the new premium definition.
        /// </summary>
        /// <param name="premiumDefinitionToCreate">The premium definition to create.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The created instance of type <see cref="PremiumDefinitionDto"/>.</returns>
        Task<PremiumDefinitionDto> CreatePremiumDefinitionAsync(
            PremiumDefinitionDto premiumDefinitionToCreate,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits the premium definition.
        /// </summary>
        /// <param name="premiumDefinitionToEdit">The premium definition to edit.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The edited instance of type <see cref="PremiumDefinitionDto"/>.</returns>
        Task<PremiumDefinitionDto> EditPremiumDefinitionAsync(
            PremiumDefinitionDto premiumDefinitionToEdit,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the premium definition.
        /// </summary>
        /// <param name="premiumDefinitionId">The ID of the premium definition to delete.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>The deleted instance of type <see cref="PremiumDefinitionDto"/>.</returns>
        Task<PremiumDefinitionDto> DeletePremiumDefinitionAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines whether the premium definition with the specified ID is used in premium regulations or not.
        /// </summary>
        /// <param name="premiumDefinitionId">The ID of the premium definition to check.</param>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>True if it is used, otherwise false.</returns>
        Task<bool> IsPremiumDefinitionUsedInPremiumRegulationAsync(
            long premiumDefinitionId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries the IDs from all premium definitions which are used in premium regulations.
        /// </summary>
        /// <param name="cancellationToken">The optional cancellation token for cancelling the asynchronous task.</param>
        /// <returns>An enumeration of premium definition IDs which are used in premium regulations.</returns>
        Task<IEnumerable<long>> GetIdsOfUsedPremiumDefinitionsInPremiumRegulationsAsync(
            CancellationToken cancellationToken = default);

    }
}
