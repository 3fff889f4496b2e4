/*
 * Staff group existence checks on the entity context, usable after a failed save to turn a missing
 * group into a specific exception.
 */
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.StaffGroupManagement;
using System.Threading.Tasks;
using System.Threading;
using System.Data.Entity;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
    public static class StaffGroupEntititesExtensions
    {
        /// <summary>
        /// Throws StaffGroupNotFoundException carrying the id when no staff group row has it;
        /// otherwise completes without a result.
        /// </summary>
        public static async Task CheckIsStaffGroupExistingAsync(this TMWebEntities entities,
            long staffGroupId, CancellationToken cancellationToken = default)
        {
            if (!await IsStaffGroupExistingAsync(entities, staffGroupId, cancellationToken).ConfigureAwait(false))
            {
                throw new StaffGroupNotFoundException(staffGroupId);
            }
        }

        public static Task<bool> IsStaffGroupExistingAsync(this TMWebEntities entities,
            long staffGroupId, CancellationToken cancellationToken = default)
        {
            // Entity Framework's AnyAsync runs this as a database existence query instead of
            // loading rows.
            return entities.StaffGroup.AnyAsync(x => x.Id == staffGroupId, cancellationToken);
        }
    }
}
