using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.CreditedTimesOverview
{
    /// <summary>
    /// Does the actual credited times overview work, which the execution core hands to the
    /// background job. Each method returns a task and not an id, so the export id must already
    /// exist when one of these runs. Staff are chosen in three ways: all staff, a single staff id,
    /// or a staff group id. The period is chosen by dates or by a calculation month range. That
    /// gives six overloads, which have to stay in step with the Initiate methods.
    /// </summary>
    public interface ICreditedTimesOverviewExportCore
    {
        /// <summary>
        /// Executes the credited times overview export for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="dates">The chosen dates that determine which calculation month is used as the basis of the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForAllStaffAsync(
            CreditedTimeOverviewExportParametersDto parameters,
            IDateFrame dates,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the credited times overview export for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="calculationMonths">The chosen calculation months that determine which calculation months are used as the basis of the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForAllStaffAsync(
            CreditedTimeOverviewExportParametersDto parameters,
            CalculationMonthRangeDto calculationMonths,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the credited times overview export for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="dates">The chosen dates that determine which calculation month is used as the basis of the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForSingleStaffAsync(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffId,
            IDateFrame dates,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the credited times overview export for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="calculationMonths">The chosen calculation months that determine which calculation months are used as the basis of the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForSingleStaffAsync(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffId,
            CalculationMonthRangeDto calculationMonths,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the credited times overview export for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="dates">The chosen dates that determine which calculation month is used as the basis of the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForStaffOfStaffGroupAsync(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffGroupId,
            IDateFrame dates,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the credited times overview export for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="calculationMonths">The chosen calculation months that determine which calculation months are used as the basis of the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForStaffOfStaffGroupAsync(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffGroupId,
            CalculationMonthRangeDto calculationMonths,
            CancellationToken cancellationToken = default);
    }
}
