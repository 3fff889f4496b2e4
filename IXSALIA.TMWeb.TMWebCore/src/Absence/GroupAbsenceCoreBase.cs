/*
 * Rejects every lookup of a group absence's staff group by throwing an exception saying the staff
 * grouping distribution module is not activated.
 */
using System.Threading;

using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebException.License;

namespace IXSALIA.TMWeb.TMWebCore.Absence;

public class GroupAbsenceCoreBase : IGroupAbsenceCoreBase
{
    public System.Threading.Tasks.Task<long> GetStaffGroupIdOfGroupAbsenceAsync(long groupAbsenceId, CancellationToken cancellationToken = default)
    {
        // The method is not async, so the exception is thrown at the call itself rather than being
        // carried by a returned task.
        throw new StaffGroupingDistributionModuleIsNotActivatedException();
    }
}
