/*
 * Declares shift worker queries: settings for one staff member, a count of shift workers, one bool
 * for a set of staff, and a map from staff id to a per-staff bool. The two set-based methods give
 * the cancellation token no default, so callers must pass one.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Shift.License;


namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Shift
{
	public interface IStaffShiftLicenseCoreBase
	{
		Task<GetStaffShiftLicenseSettingsDto> GetAsync(
			long staffId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<int> GetAmountOfShiftWorkersAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> AreStaffShiftWorkersAsync(
			IEnumerable<long> staffIds,
			CancellationToken cancellationToken);

		Task<IDictionary<long, bool>> GetShiftWorkerStateForStaffAsync(
			IEnumerable<long> staffIds,
			CancellationToken cancellationToken);

	}
}
