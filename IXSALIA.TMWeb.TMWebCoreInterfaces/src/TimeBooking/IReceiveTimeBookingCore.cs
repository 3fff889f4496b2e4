/*
 * Declares one asynchronous entry point that takes a batch of Plus6TimeBookingDto records and
 * returns a plain Task with no result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking
{
    public interface IReceiveTimeBookingCore
    {
        Task ProcessReceivedTimeBookingsFromPlus6Async(IEnumerable<Plus6TimeBookingDto> receivedTimeBookings, CancellationToken cancellationToken = default);
    }
}
