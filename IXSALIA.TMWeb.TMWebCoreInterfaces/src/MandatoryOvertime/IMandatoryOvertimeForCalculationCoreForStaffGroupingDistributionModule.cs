/*
 * Declares the same signature as IMandatoryOvertimeForCalculationCore but as a distinct type, so
 * one public method can satisfy both, yet a value typed as one interface is not assignable to the
 * other.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime
{
	public interface IMandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
	{
		Task<IEnumerable<CalculationMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(
			IEnumerable<long> staffIds,
			IDateFrame workingDays,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
