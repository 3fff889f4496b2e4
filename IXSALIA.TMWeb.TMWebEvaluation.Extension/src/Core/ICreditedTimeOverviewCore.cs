/*
 * Declares six ways to produce credited time overviews: for all staff, one staff member or a staff
 * group, each over either a range of calculation months or a date frame of working days. Every
 * method returns a sequence of CreditedTimeOverviewDto and takes an optional cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;

/// <summary>
/// Generates the credited time overview (credited working times and time account corrections per staff) for
/// calculation months or for a range of days.
/// </summary>
public interface ICreditedTimeOverviewCore
{
    /// <summary>
    /// The month variants take a CalculationMonthRangeDto; the staff selection is given by the
    /// method name and the trailing id.
    /// </summary>
    Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForAllStaffAndMonthsAsync(CalculationMonthRangeDto months, CancellationToken cancellationToken = default);

    Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForSingleStaffAndMonthsAsync(CalculationMonthRangeDto months, long staffId, CancellationToken cancellationToken = default);

    Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForStaffOfStaffGroupAndMonthsAsync(CalculationMonthRangeDto months, long staffGroupId, CancellationToken cancellationToken = default);

    /// <summary>
    /// The day variants take an IDateFrame of working days in place of months.
    /// </summary>
    Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForAllStaffAndDaysAsync(IDateFrame rangeOfWorkingDays, CancellationToken cancellationToken = default);

    Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForSingleStaffAndDaysAsync(IDateFrame rangeOfWorkingDays, long staffId, CancellationToken cancellationToken = default);

    Task<IEnumerable<CreditedTimeOverviewDto>> GenerateCreditedTimeOverviewForStaffOfStaffGroupAndDaysAsync(IDateFrame rangeOfWorkingDays, long staffGroupId, CancellationToken cancellationToken = default);
}
