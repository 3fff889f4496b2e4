/*
 * Core contract that creates several app time bookings in one batched call and returns a
 * collection of creation results. The optional token lets callers cancel; it defaults to none.
 */
using IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Core.App.TimeBooking
{
    public interface IAppTimeBookingCore
    {
        Task<IEnumerable<AppTimeBookingCreationResultDto>> CreateAppBookingsAsync(IEnumerable<CreateAppTimeBookingDto> appTimeBookingsToCreate, CancellationToken cancellationToken = default(CancellationToken));
    }
}
