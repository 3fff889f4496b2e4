/*
 * Checks that a user row with the given Id exists and throws UserNotFoundException when none does,
 * as an extension on any TMWebEntities context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.User;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public static class TMWebUserExtensions
    {
        public static async Task CheckIsUserExistingAsync(this TMWebEntities entities, long userId, CancellationToken cancellationToken = default)
        {
            // AnyAsync runs only an existence query, so no user row is loaded.
            var userExists = await entities.User.AnyAsync(x => x.Id == userId, cancellationToken);
            if (!userExists)
            {
                throw new UserNotFoundException();
            }
        }
    }
}
