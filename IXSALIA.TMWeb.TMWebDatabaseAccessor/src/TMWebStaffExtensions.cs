using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Extensions regarding the <see cref="StaffManagement.Staff">Staff</see> entity.
    /// </summary>
    public static class TMWebStaffExtensions
    {
        /// <summary>
        /// Checks whether a staff with the given <see cref="StaffManagement.Staff.Id">Id</see> exists.
        /// </summary>
        /// <param name="entities">The TMWebEntities.</param>
        /// <param name="staffId">The <see cref="StaffManagement.Staff.Id">Staff Id</see>.</param>
        /// <param name="cancellationToken">Token used for cancellation.</param>
        public static Task<bool> IsStaffExistingAsync(this TMWebEntities entities, long staffId, CancellationToken cancellationToken = default)
        {
            // Runs as an EXISTS-style query on the database, so no Staff row is loaded or tracked;
            // any Id, including zero or negative values, simply yields false when no row matches.
            return entities.Staff.AnyAsync(x => x.Id == staffId, cancellationToken);
        }

        /// <summary>
        /// Checks whether a staff with the given <see cref="StaffManagement.Staff.Id"/> exists and throws an Exception if not.
        /// </summary>
        /// <param name="entities">The TMWebEntities.</param>
        /// <param name="staffId">The <see cref="StaffManagement.Staff.Id"/>.</param>
        /// <param name="cancellationToken">Token used for cancellation.</param>
        /// <exception cref="StaffNotFoundException">The staff with the given Id does not exist..</exception>
        public static async Task CheckIsStaffExistingAsync(this TMWebEntities entities, long staffId, CancellationToken cancellationToken = default)
        {
            // Completes without a result when the staff exists; callers use this as a guard before
            // work that needs a valid staff.
            bool isStaffExisting = await entities.IsStaffExistingAsync(staffId, cancellationToken);
            if (!isStaffExisting)
            {
                // Thrown only when no row matches, so a cancelled query surfaces as a cancellation
                // rather than as this exception.
                throw new StaffNotFoundException(staffId);
            }
        }
    }
}
