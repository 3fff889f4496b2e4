using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
using IXSALIA.TMWeb.TMWebException.Role;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    ///     Contains extensions methods for handling roles in database
    /// </summary>
    public static class TMWebRoleExtensions
    {
        /// <summary>
        ///     Checks if the role is existing and can be modified
        /// </summary>
        /// <param name="entities">Entities for database access</param>
        /// <param name="roleId">Id of the role</param>
        /// <param name="cancellationToken">Can be used to cancel the request</param>
        /// <exception cref="RoleNotFoundException">If the role could not be found</exception>
        public static async Task CheckIsRoleExistingAsync(this TMWebEntities entities, long roleId,
            CancellationToken cancellationToken = default)
        {
            // Uses AnyAsync so only existence is queried and no role entity is loaded or tracked
            // by the context.
            bool containedInDatabase = await entities.Role.AnyAsync(x => x.Id == roleId, cancellationToken);
            if (!containedInDatabase)
            {
                // Absence is reported as an exception, not a return value, so callers can await
                // this as a guard before modifying the role.
                throw new RoleNotFoundException(roleId);
            }
        }
    }
}
