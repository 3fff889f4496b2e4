using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    /// <summary>
    /// Runs the staff data export for all staff, one staff or one staff group. It runs in a
    /// background job, so data can change while it is in progress. No permission checks are made
    /// here. Cancellation goes through the token, which defaults to none.
    /// </summary>
    public interface IStaffDataExportCore
    {
        /// <summary>
        /// Executes the staff data export for all staff.<br/>
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>A Task which can be awaited.</returns>
        Task PerformForAllStaffAsync(
            StaffDataExportParametersDto parameters,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the staff data export for a single staff.<br/>
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>A Task which can be awaited.</returns>
        Task PerformForSingleStaffAsync(
            StaffDataExportParametersDto parameters,
            long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Executes the staff data export for staff of a certain staff group.<br/>
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>A Task which can be awaited.</returns>
        Task PerformForStaffOfStaffGroupAsync(
            StaffDataExportParametersDto parameters,
            long staffGroupId,
            CancellationToken cancellationToken = default);
    }
}
