using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeAccountList
{
    /// <summary>
    /// Runs the time account list export in the background job for all staff, one staff or one
    /// staff group. The period and other options come only from the parameters object. No
    /// permission checks are made here. Cancellation goes through the token, which defaults to
    /// none.
    /// </summary>
    public interface ITimeAccountListExportCore
    {
        /// <summary>
        /// Executes the time account list export for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForAllStaffAsync(
            TimeAccountListExportParametersDto parameters,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the time account list export for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForSingleStaffAsync(
            TimeAccountListExportParametersDto parameters,
            long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the time account list export for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="cancellationToken">The cancellation token is used for cancelling code execution.</param>
        /// <returns>A task which can be awaited.</returns>
        Task PerformForStaffOfStaffGroupAsync(
            TimeAccountListExportParametersDto parameters,
            long staffGroupId,
            CancellationToken cancellationToken = default);
    }
}
