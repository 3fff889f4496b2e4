/*
 * Contract for creating supplement time bookings workflows and reading them by id, or by staff
 * member and working day. The TimeBooking alias with the :: qualifier reaches the model namespace,
 * which the enclosing Core.TimeBooking namespace would otherwise shadow.
 */
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeBooking = IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking
{
    public interface ISupplementTimeBookingsWorkflowCore
    {
        Task<TimeBooking::SupplementTimeBookingsWorkflowDto> CreateAsync(TimeBooking::CreateSupplementTimeBookingsWorkflowDto createDto, CancellationToken cancellationToken = default);

        Task<TimeBooking::SupplementTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default);

        Task<IEnumerable<TimeBooking::SupplementTimeBookingsWorkflowDto>> GetAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
    }
}
