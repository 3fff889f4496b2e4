/*
 * Answers whether a user row with the given id exists, as an asynchronous existence query that
 * does not load the user itself.
 */
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebEntityModel.Utils
{
    public static class TMWebEntitiesUserExtensions
    {
        public static Task<bool> IsUserExistingAsync(this TMWebEntities entities, long userId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(entities);

            return entities.User.AnyAsync(user => user.Id == userId, cancellationToken);
        }
    }
}
