using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffDataReport
{
    /// <summary>
    /// Runs the staff data report in the background job for all staff, one staff or one staff
    /// group. The period and other options come only from the parameters object. No permission
    /// checks are made here. Cancellation goes through the token, which defaults to none.
    /// </summary>
    public interface IStaffDataReportExportCore
    {
        /// <summary>
        /// Executes the staff data report export for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForAllStaffAsync(
            StaffDataReportExportParametersDto parameters,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the staff data report export for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForSingleStaffAsync(
            StaffDataReportExportParametersDto parameters,
            long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the staff data report export for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForStaffOfStaffGroupAsync(
            StaffDataReportExportParametersDto parameters,
            long staffGroupId,
            CancellationToken cancellationToken = default);
    }
}
