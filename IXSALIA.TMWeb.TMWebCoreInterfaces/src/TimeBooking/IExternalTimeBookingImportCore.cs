using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking
{
    /// <summary>
    /// Provides all means of methods to import external time bookings (As PLUS6).
    /// </summary>
    public interface IExternalTimeBookingImportCore
    {
        /// <summary>
        /// Imports the list of <see cref="AnalysedPlus6TimeBookingDto"/>s.
        /// </summary>
        /// <param name="analysedPlus6TimeBookings">
        /// The analysed plus6 time bookings to import.
        /// </param>
        Task<IEnumerable<ImportAnalysedPlus6TimeBookingResultDto>> ImportAnalysedPlus6TimeBookingsAsync(
            IEnumerable<AnalysedPlus6TimeBookingDto> analysedPlus6TimeBookings,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Converts the given PLUS6 booking type to a TMWeb booking type.
        /// </summary>
        /// <param name="plus6BookingType">A <see cref="Plus6BookingType"/> representing the PLUS6 BookingType.</param>
        /// <returns>A <see cref="BookingType"/> representing the converted TM Web booking type.</returns>
        BookingType ConvertPlus6ToTMWebBookingType(
            Plus6BookingType plus6BookingType
        );

        /// <summary>
        /// Imports the given list of <see cref="AnalysedPlus7TimeBookingDto"/>s.
        /// </summary>
        /// <param name="analysedPlus7TimeBookings">
        /// The analysed plus7 time bookings to import.
        /// </param>
        Task<IEnumerable<ImportAnalysedPlus7TimeBookingResultDto>> ImportAnalysedPlus7TimeBookingsAsync(
            IEnumerable<AnalysedPlus7TimeBookingDto> analysedPlus7TimeBookings,
            CancellationToken cancellationToken = default
        );
    }
}
