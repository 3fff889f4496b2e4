/*
 * Declares one asynchronous lookup that maps a group absence id to a staff group id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence
{
	public interface IGroupAbsenceCoreBase
	{
		Task<long> GetStaffGroupIdOfGroupAbsenceAsync(long groupAbsenceId, CancellationToken cancellationToken = default(CancellationToken));
	}
}
