using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.TimeBooking
{
    /// <summary>
    /// The interface for accessing delete time bookings workflow data
    /// </summary>
    public interface IDeleteTimeBookingsWorkflowDataAccessor
    {
        /// <summary>
        /// Creates a delete time bookings workflow.
        /// </summary>
        /// <param name="createDto">The create data transfer object.</param>
        /// <param name="initialState">The initial state.</param>
        /// <param name="workingDay">The working day.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The created delete time bookings workflow.</returns>
        Task<DeleteTimeBookingsWorkflowDto> CreateAsync(CreateDeleteTimeBookingsWorkflowDto createDto,
			IXSALIA.TMWeb.TMWebModel.Workflow.WorkflowStateType initialState, Date workingDay, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a delete time bookings workflow.
        /// </summary>
        /// <param name="id">The workflow id.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The requested delete time bookings workflow.</returns>
        Task<DeleteTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the delete time bookings workflows corresponding to the given staff id and working day.
        /// </summary>
        /// <param name="staffId">The staff identifier.</param>
        /// <param name="workingDay">The working day.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The sorted list of requested delete time bookings workflows.</returns>
        Task<IEnumerable<DeleteTimeBookingsWorkflowDto>> GetAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
	}
}
