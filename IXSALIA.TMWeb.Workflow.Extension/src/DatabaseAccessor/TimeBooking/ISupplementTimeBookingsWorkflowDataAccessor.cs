using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.TimeBooking
{
    /// <summary>
    /// The interface for accessing supplement time bookings workflow data
    /// </summary>
    public interface ISupplementTimeBookingsWorkflowDataAccessor
	{
        /// <summary>
        /// Creates a supplement time bookings workflow.
        /// </summary>
        /// <param name="createDto">The create dto.</param>
        /// <param name="initialState">The initial state.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The created supplement time bookings workflow.</returns>
        Task<SupplementTimeBookingsWorkflowDto> CreateAsync(CreateSupplementTimeBookingsWorkflowDto createDto,
			IXSALIA.TMWeb.TMWebModel.Workflow.WorkflowStateType initialState, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a supplement time bookings workflow.
        /// </summary>
        /// <param name="id">The workflow id.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The requested supplement time bookings workflow.</returns>
        Task<SupplementTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the supplement time bookings workflows corresponding to the given staff id and working day.
        /// </summary>
        /// <param name="staffId">The staff identifier.</param>
        /// <param name="workingDay">The working day.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The sorted list of requested supplement time bookings workflows.</returns>
        Task<IEnumerable<SupplementTimeBookingsWorkflowDto>> GetAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
	}
}
