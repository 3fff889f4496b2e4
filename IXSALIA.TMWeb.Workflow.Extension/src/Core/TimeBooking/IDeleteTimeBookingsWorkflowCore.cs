/*
 * Contract for workflows that delete time bookings: creating one, and reading one by id or all of
 * a staff member's for a working day. It also fetches the time bookings that may be chosen for a
 * new workflow, returned as a named tuple together with the working day definition.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking
{
    public interface IDeleteTimeBookingsWorkflowCore
    {
        Task<DeleteTimeBookingsWorkflowDto> CreateAsync(CreateDeleteTimeBookingsWorkflowDto createDto, CancellationToken cancellationToken = default);

        Task<DeleteTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);

        Task<IEnumerable<DeleteTimeBookingsWorkflowDto>> GetAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);

        Task<(IEnumerable<TimeBookingDto> timeBookings, WorkingDayDefinitionDto workingDayDefinition)> GetPossibleTimeBookingsForWorkflowCreationAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
    }
}
