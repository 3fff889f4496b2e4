/*
 * Declares a bulk read that takes a set of staff ids and an IDateFrame of working days and returns
 * CalculationMandatoryOvertimeDto records rather than the MandatoryOvertimeDto used for
 * maintenance.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime
{
	public interface IMandatoryOvertimeForCalculationCore
	{
		Task<IEnumerable<CalculationMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(
			IEnumerable<long> staffIds,
			IDateFrame workingDays,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
