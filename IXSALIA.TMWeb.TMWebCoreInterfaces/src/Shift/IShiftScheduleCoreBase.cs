/*
 * Declares an existence check for a shift schedule by id and a listing of all shift schedules in
 * the reduced MinimalShiftScheduleDto form.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Shift
{
	public interface IShiftScheduleCoreBase
	{
		Task<bool> IsShiftScheduleExistingAsync(
			long shiftScheduleId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<MinimalShiftScheduleDto>> GetAllAsync(
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
