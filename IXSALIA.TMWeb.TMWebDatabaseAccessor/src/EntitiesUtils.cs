/*
 * Extension methods on the TMWeb context that report or enforce whether a premium regulation row
 * with a given id exists.
 */
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebException.Premium;
using System.Data.Entity;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
	
	public static class EntitiesUtils
	{

		public static Task<bool> IsPremiumRegulationExistingAsync(this TMWebEntities entities, long premiumRegulationId, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(entities);
			return entities.PremiumRegulations.AnyAsync(x => x.Id == premiumRegulationId, cancellationToken);
		}

		/// <summary>
		/// Turns the existence query into a guard: it completes quietly when the row exists and
		/// throws PremiumRegulationNotFoundException otherwise. Both methods first pass the context
		/// to CheckUtils.EnsureNotNull.
		/// </summary>
		public static async Task CheckIsPremiumRegulationExistingAsync(this TMWebEntities entities, long premiumRegulationId, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(entities);
			if (!await IsPremiumRegulationExistingAsync(entities, premiumRegulationId, cancellationToken))
			{
				throw new PremiumRegulationNotFoundException();
			}
		}
	}
}
