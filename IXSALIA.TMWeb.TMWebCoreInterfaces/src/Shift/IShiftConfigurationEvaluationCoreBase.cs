/*
 * Declares one async query that builds a ShiftConfigurationOverviewDto for a set of staff over a
 * frame of working days. The caller supplies the relevant contract assignments and the staff
 * holidays itself, so the result depends on what is passed in for those.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.Configuration;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Shift
{
	public interface IShiftConfigurationEvaluationCoreBase
	{
		Task<ShiftConfigurationOverviewDto> GetConfigurationOverviewForStaffAsync(
			IEnumerable<long> staffIds,
			IDateFrame workingDays,
			IEnumerable<ContractAssignmentDto> relevantContractAssignments,
			IEnumerable<HolidayOfStaffDto> holidays,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
