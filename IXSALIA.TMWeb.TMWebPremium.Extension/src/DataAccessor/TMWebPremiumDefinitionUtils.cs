/*
 * Extension methods on TMWebEntities that ask whether a premium definition id exists. The check
 * variant turns a negative answer into PremiumDefinitionNotFoundException, which the data accessor
 * calls after a failed save to tell a vanished row apart from other errors.
 */
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.Premium;

namespace IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor
{
    public static class TMWebPremiumDefinitionUtils
    {
        public static Task<bool> IsPremiumDefinitionExistingAsync(this TMWebEntities entities, long premiumDefinitionId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(entities);

            // AnyAsync runs a single existence query and does not load or track the entity.
            return entities.PremiumDefinitions.AnyAsync(x => x.Id == premiumDefinitionId, cancellationToken);
        }

        public static async Task CheckIsPremiumDefinitionExistingAsync(this TMWebEntities entities, long premiumDefinitionId,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(entities);

            bool premiumDefinitionEntityExists = await entities.IsPremiumDefinitionExistingAsync(premiumDefinitionId, cancellationToken);

            if (premiumDefinitionEntityExists is false)
            {
                throw new PremiumDefinitionNotFoundException();
            }
        }
    }
}
