using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.ChangedEvent;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    /// <summary>
    /// Starts staff data exports and publishes their state changes to observers, which is why it
    /// implements IObservable. Unlike the evaluation execution core, these methods are
    /// asynchronous, and they return the export id through the task. Some method names lack the
    /// Async suffix even though they return a task.
    /// </summary>
    public interface IStaffDataExportExecutionCore : IObservable<StaffDataExportExecutionStateChangedEvent>
    {
        /// <summary>
        /// Initiates the staff data export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>The id of the export.</returns>
        Task<long> InitiateForAllStaffAsync(
            StaffDataExportParametersDto parameters,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Initiates the staff data export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>The id of the export.</returns>
        Task<long> InitiateForSingleStaff(
            StaffDataExportParametersDto parameters,
            long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Initiates the staff data export execution for staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to allow cancellation.</param>
        /// <returns>The id of the export.</returns>
        Task<long> InitiateForStaffOfStaffGroup(
            StaffDataExportParametersDto parameters,
            long staffGroupId,
            CancellationToken cancellationToken = default);
    }
}
