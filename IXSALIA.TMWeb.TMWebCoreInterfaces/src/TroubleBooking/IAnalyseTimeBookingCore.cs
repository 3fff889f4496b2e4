using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking
{
    /// <summary>
    /// Checks raw Plus6 and Plus7 terminal bookings before import; the analysis results are where
    /// trouble bookings come from.
    /// </summary>
    public interface IAnalyseTimeBookingCore
    {
        /// <summary>
        /// Verify the received Plus6 time bookings to ensure that everything is ok before TMWeb Time Booking interface is triggered.
        /// </summary>
        /// <param name="plus6TimeBookings">The received Plus6 time bookings.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>All received Plus6 time bookings with their corresponding analysis result.</returns>
        Task<IEnumerable<AnalysedPlus6TimeBookingDto>> AnalysePlus6TimeBookingsAsync(IEnumerable<Plus6TimeBookingDto> plus6TimeBookings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Verify the received Plus7 time bookings to ensure that everything is ok before TMWeb Time Booking interface is triggered.
        /// </summary>
        /// <param name="plus7TimeBookings">The received Plus7 time bookings.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>All received Plus7 time bookings with their corresponding analysis result.</returns>
        Task<IEnumerable<AnalysedPlus7TimeBookingDto>> AnalysePlus7TimeBookingsAsync(IEnumerable<TMWebPlus7TimeBookingDto> plus7TimeBookings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieve the TMWeb ID of the staff of the given uid by resolving the caller id to a staff member over the staff stid and uid table.
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The TMWeb staff id or an appropriate error.</returns>
        Task<UidForStaffAnalysisResultDto> GetStaffIdForUidAsync(TMWebUidDto uid, CancellationToken cancellationToken = default);
    }
}
