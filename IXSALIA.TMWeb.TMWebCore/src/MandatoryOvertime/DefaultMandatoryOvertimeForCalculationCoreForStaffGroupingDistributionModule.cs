/*
 * Supplies mandatory overtimes for calculation without any data: the staff ids and the date frame
 * are never read, and each call returns a completed task holding an empty sequence.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.MandatoryOvertime
{
    public class DefaultMandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule : IMandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
    {
        /// <summary>
        /// Null or empty staff ids behave like any other input, because no argument is read and
        /// nothing is enumerated.
        /// </summary>
        public Task<IEnumerable<CalculationMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
            => Task.FromResult(Enumerable.Empty<CalculationMandatoryOvertimeDto>());
    }
}
