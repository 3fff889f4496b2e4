using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
    /// <summary>
    /// Builds the month-by-month time account trend of one staff member.
    /// </summary>
    public interface ITimeAccountTrendCore
    {
        Task<TimeAccountTrendDto> GenerateTimeAccountTrendAsync(long staffId, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default);
    }
}
