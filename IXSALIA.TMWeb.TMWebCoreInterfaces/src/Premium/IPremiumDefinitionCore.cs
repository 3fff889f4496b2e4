/*
 * Declares the contract for premium definitions: listing, single reads, create, edit, delete, and
 * deactivate and reactivate as calls separate from delete. Both list methods default onlyActive to
 * true, so a caller that omits the argument gets the filtered list, and passing false is the only
 * way to turn the filter off. Implementers are a plain System.IObservable of single
 * PremiumDefinitionChangedEvent values, not the batched ITMWebObservable used by the mandatory
 * overtime and premium regulation cores.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Premium.Definition;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Premium
{
	public interface IPremiumDefinitionCore : IObservable<PremiumDefinitionChangedEvent>
	{
		Task<IEnumerable<PremiumDefinitionDto>> GetPremiumDefinitionsAsync(
			bool onlyActive = true,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Returns the reduced MinimumPremiumDefinitionDto shape under the same onlyActive default
		/// as GetPremiumDefinitionsAsync.
		/// </summary>
		Task<IEnumerable<MinimumPremiumDefinitionDto>> GetMinimumPremiumDefinitionsAsync(
			bool onlyActive = true,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumDefinitionDto> GetPremiumDefinitionAsync(
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumDefinitionDto> CreatePremiumDefinitionAsync(
			PremiumDefinitionDto premiumDefinitionToCreate,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumDefinitionDto> EditPremiumDefinitionAsync(
			PremiumDefinitionDto premiumDefinitionToEdit,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumDefinitionDto> DeletePremiumDefinitionAsync(
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Deactivate and reactivate each take a definition id and return the affected
		/// PremiumDefinitionDto, like delete.
		/// </summary>
		Task<PremiumDefinitionDto> DeactivatePremiumDefinitionAsync(
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<PremiumDefinitionDto> ReactivatePremiumDefinitionAsync(
			long premiumDefinitionId,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
