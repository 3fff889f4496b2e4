/*
 * Declares how working-day lists are built, with one pair of overloads for each staff scope. Each
 * scope can be asked for an explicit frame of days or for one calculation month. Every call
 * returns one SuperiorWorkingDayListDto and takes an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.WorkingDayList;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
    /// <summary>
    /// Builds working-day lists for all staff, one staff member or the staff of one staff group, over a range of
    /// days or one calculation month.
    /// </summary>
    public interface IWorkingDayListCore
    {
        /// <summary>
        /// The default token is CancellationToken.None, which never cancels.
        /// </summary>
        Task<SuperiorWorkingDayListDto> GenerateForAllStaffAsync(IDateFrame workingDays, CancellationToken cancellationToken = default);

        Task<SuperiorWorkingDayListDto> GenerateForAllStaffAsync(CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the same dto type as the all-staff overloads, limited to the staff id given.
        /// </summary>
        Task<SuperiorWorkingDayListDto> GenerateForSingleStaffAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default);

        Task<SuperiorWorkingDayListDto> GenerateForSingleStaffAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        Task<SuperiorWorkingDayListDto> GenerateForStaffOfStaffGroupAsync(long staffGroupId, IDateFrame workingDays, CancellationToken cancellationToken = default);

        Task<SuperiorWorkingDayListDto> GenerateForStaffOfStaffGroupAsync(long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);
    }
}
