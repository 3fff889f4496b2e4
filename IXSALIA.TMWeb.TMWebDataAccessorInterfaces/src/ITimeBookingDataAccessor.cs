using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    public interface ITimeBookingDataAccessor : IDisposable
    {
        /// <summary>
        /// Creates a time booking in the database
        /// </summary>
        /// <param name="timeBooking"></param>
        /// <returns>The new time booking.</returns>
        Task<TimeBookingDto> CreateTimeBookingAsync(CreateTimeBookingDto timeBooking, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates some time bookings in the database.
        /// </summary>
        /// <param name="timeBookings"></param>
        /// <returns>Time bookings as Dtos</returns>
        Task<IEnumerable<TimeBookingDto>> CreateTimeBookingsAsync(IEnumerable<CreateTimeBookingDto> timeBookings, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the time booking with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The time booking is returned or null if it has not been found.</returns>
        Task<TimeBookingDto> GetTimeBookingAsync(long id, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the time bookings with the ids.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns>Found time bookings are returned.</returns>
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsByIdsAsync(IEnumerable<long> ids, CancellationToken cancellationToken = default);


        /// <summary>
        /// Get the time bookings from database.
        /// </summary>
        /// <param name="interval">If null, no restriction for getBookings occurs. Otherwise, the time bookings will be restricted to its time interval to the ones which matching this interval.</param>
        /// <param name="staffIds">If null, the time bookings from all staff members are returned. Otherwise, only the ones of the staff member(s) whose id is contained, are returned.</param>
        /// <param name="deletionState">If null, no restriction for getBookings occurs. Otherwise, the time bookings will be restricted to the deletion state. E.g. TimeBookingDeletionStateForFiltering.NotDeleted will result in time bookings which are not marked as deleted.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>A task returning a collection of the requested time booking.</returns>
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsAsync(ITimeFrame interval = null, IEnumerable<long> staffIds = null, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the time bookings given by interval and single staff's id which are in built in <see cref="CalculationTimeBookingDto"/>.
        /// </summary>
        /// <param name="interval">If null, no restriction for getBookings occurs. Otherwise, the time bookings will be restricted to its time interval to the ones which matching this interval.</param>
        /// <param name="staffIds"> If null, the given bookings for all staff members are returned. Otherwise, only the ones of the staff member(s) whose id is contained, are returned.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>A task returning a collection of time bookings combined as <see cref="CalculationTimeBookingDto"/>.</returns>
        Task<IEnumerable<CalculationTimeBookingDto>> GetCalculationTimeBookingsAsync(ITimeFrame interval = null, IEnumerable<long> staffIds = null, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if there are available time bookings which corresponds to the given interval and are not deleted.
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="interval"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>true if there are available time bookings in the given interval for this staff member.</returns>
        Task<bool> AreTimeBookingsInIntervalAvailableAsync(long staffId, ITimeFrame interval, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks all intervals if there are available time bookings which corresponds to a single interval inside the collection of intervals and are not deleted.
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="intervals"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Access via interval as keys to true/false values.</returns>
        Task<IDictionary<ITimeFrame, bool>> AreTimeBookingsInIntervalsAvailableAsync(long staffId, IEnumerable<ITimeFrame> intervals, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the last n time bookings of the staff members before the given timestamp ordered by relevant timestamp descending.
        /// </summary>
        /// <param name="timestamp">Time bookings are with timestamps before this one.</param>
        /// <param name="maximalAmount">The maximal amount of the time bookings in the result.</param>
        /// <param name="cancellationToken"></param>
        Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfAllStaffAsync(DateTime timestamp, int maximalAmount, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the time booking is available by combining the given conditions with time bookings which are not marked as deleted.
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="relevantTimestamp"></param>
        /// <param name="bookingType"></param>
        /// <param name="origin"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>true if the time booking has been found and is available.</returns>
        Task<bool> IsTimeBookingAvailableAsync(long staffId, DateTimeOffset relevantTimestamp, BookingType bookingType, BookingOriginType origin, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the last n time bookings of the given staff member used to balance the holiday account.
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="timestamp">Time bookings are with timestamps before this one.</param>
        /// <param name="limit">The maximal amount of the time bookings in the result.</param>
        /// <param name="deletionState">If null, no restriction for getBookings occurs. Otherwise, the time bookings will be restricted to the deletion state. E.g. TimeBookingDeletionStateForFiltering.NotDeleted will result in time bookings which are not marked as deleted.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing  the last n time bookings of the given staff member ordered by relevant timestamp descending.</returns>
        Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfStaffBeforeTimestampAsync(long staffId, DateTimeOffset timestamp, int limit, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the time booking in the database.
        /// </summary>
        /// <param name="timeBookingToEdit"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited time booking.</returns>
        Task<TimeBookingDto> EditTimeBookingAsync(EditTimeBookingDto timeBookingToEdit, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the TimeBookingType of the given time booking id in the database.
        /// </summary>
        /// <param name="timeBookingId"></param>
        /// <param name="bookingType"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited time booking.</returns>
        Task<TimeBookingDto> EditBookingTypeOfTimeBookingAsync(long timeBookingId, BookingType bookingType, CancellationToken cancellationToken = default);


        /// <summary>
        /// Sets the IsTimeBookingIsSupplemented flag of the time booking in the database which is necessary when creating a supplemental time booking.
        /// </summary>
        /// <param name="timeBookingId"></param>
        /// <param name="isSupplemented"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited time booking.</returns>
        Task<TimeBookingDto> SetIsTimeBookingIsSupplementedAsync(long timeBookingId, bool isSupplemented, CancellationToken cancellationToken = default);



        /// <summary>
        /// Sets the IsTimeBookingIsEdited flag of the time booking in the database.
        /// </summary>
        /// <param name="timeBookingId"></param>
        /// <param name="isEdited"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited time booking.</returns>
        Task<TimeBookingDto> SetIsTimeBookingIsEditedAsync(long timeBookingId, bool isEdited, CancellationToken cancellationToken = default);


        /// <summary>
        /// Sets the IsTimeBookingIsDeleted flag of the time booking in the database.
        /// </summary>
        /// <param name="timeBookingId"></param>
        /// <param name="isDeleted"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited time booking.</returns>
        Task<TimeBookingDto> SetIsTimeBookingIsDeletedAsync(long timeBookingId, bool isDeleted, CancellationToken cancellationToken = default);


        /// <summary>
        /// Sets the IsTimeBookingIsStaffCreatorOfBooking flag of the time booking in the database.
        /// </summary>
        /// <param name="timeBookingId"></param>
        /// <param name="isStaffCreatorOfBooking"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A Task containing the edited time booking.</returns>
        Task<TimeBookingDto> SetIsTimeBookingIsStaffCreatorOfBookingAsync(long timeBookingId, bool isStaffCreatorOfBooking, CancellationToken cancellationToken = default);
    }
}
