using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.TroubleBooking
{
    /// <summary>
    /// Data accessor for the faulty bookings of Plus6 and Plus7 terminals.
    /// </summary>
    public interface ITroubleBookingDataAccessor
    {
        #region Plus6

        /// <summary>
        /// Stores the passed Plus6 trouble bookings and returns them with their new ids.
        /// </summary>
        Task<IEnumerable<TroublePlus6BookingDto>> CreateTroublePlus6BookingsAsync(IEnumerable<TroublePlus6BookingDto> troublePlus6Bookings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all Plus6 trouble bookings.
        /// </summary>
        Task<IEnumerable<TroublePlus6BookingDto>> GetTroublePlus6BookingsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the Plus6 trouble booking with the passed id.
        /// </summary>
        Task<TroublePlus6BookingDto> GetTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits a Plus6 trouble booking.
        /// </summary>
        Task<TroublePlus6BookingDto> EditTroublePlus6BookingAsync(EditPlus6TroubleBookingDto troublePlus6BookingToEdit, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the Plus6 trouble booking with the passed id and returns it.
        /// </summary>
        Task<TroublePlus6BookingDto> DeleteTroublePlus6BookingAsync(long troublePlus6BookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the Plus6 trouble bookings with the passed ids and returns the deleted ones.
        /// </summary>
        Task<IEnumerable<TroublePlus6BookingDto>> DeleteTroublePlus6BookingsAsync(IEnumerable<long> troublePlus6BookingIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes all Plus6 trouble bookings transferred before the passed timestamp.
        /// </summary>
        Task DeletePlus6TroubleBookingsUntilTimestampAsync(DateTime timestamp, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets a new trouble type on the Plus6 trouble booking with the passed id.
        /// </summary>
        Task UpdateTroubleTypeOfPlus6TroubleBookingAsync(long troubleBookingId, TroubleType newTroubleType, CancellationToken cancellationToken = default);

        #endregion

        #region Plus7

        /// <summary>
        /// Stores the passed Plus7 trouble bookings and returns them with their new ids.
        /// </summary>
        Task<IEnumerable<Plus7TroubleBookingDto>> CreateTroublePlus7BookingsAsync(IEnumerable<Plus7TroubleBookingDto> plus7TroubleBookings, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all Plus7 trouble bookings.
        /// </summary>
        Task<IEnumerable<Plus7TroubleBookingDto>> GetPlus7TroubleBookingsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the Plus7 trouble booking with the passed id.
        /// </summary>
        Task<Plus7TroubleBookingDto> GetPlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits a Plus7 trouble booking.
        /// </summary>
        Task<Plus7TroubleBookingDto> EditPlus7TroubleBookingAsync(EditPlus7TroubleBookingDto plus7TroubleBookingToEdit, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the Plus7 trouble booking with the passed id and returns it.
        /// </summary>
        Task<Plus7TroubleBookingDto> DeletePlus7TroubleBookingAsync(long plus7TroubleBookingId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the Plus7 trouble bookings with the passed ids and returns the deleted ones.
        /// </summary>
        Task<IEnumerable<Plus7TroubleBookingDto>> DeletePlus7TroubleBookingsAsync(IEnumerable<long> plus7TroubleBookingIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes all Plus7 trouble bookings transferred before the passed timestamp.
        /// </summary>
        Task DeletePlus7TroubleBookingsUntilTimestampAsync(DateTime timestamp, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets a new trouble type on the Plus7 trouble booking with the passed id.
        /// </summary>
        Task UpdateTroubleTypeOfPlus7TroubleBookingAsync(long plus7TroubleBookingId, TroubleType newTroubleType, CancellationToken cancellationToken = default);

        /// <summary>
        /// Tells whether an equal Plus7 trouble booking is already stored.
        /// </summary>
        Task<bool> IsPlus7TroubleBookingExistingAsync(Plus7TroubleBookingDto plus7TroubleBooking, CancellationToken cancellationToken = default);

        #endregion
    }
}
