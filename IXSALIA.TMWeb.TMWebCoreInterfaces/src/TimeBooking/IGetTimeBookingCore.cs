/*
 * Declares asynchronous queries over time bookings. Bookings can be fetched by id or ids, by time
 * frame and staff, by calculation month, or by date frame with a DayType, and there are
 * availability checks and last-bookings queries. Every method takes an optional cancellation
 * token. Most list queries also take a TimeBookingDeletionStateForFiltering that defaults to
 * NotDeleted unless the caller passes another value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking
{
    public interface IGetTimeBookingCore
    {
        Task<TimeBookingDto> GetTimeBookingAsync(long id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Batch form of GetTimeBookingAsync, returning a sequence of TimeBookingDto for the given
        /// ids instead of a single booking.
        /// </summary>
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsByIdsAsync(IEnumerable<long> ids, CancellationToken cancellationToken = default);
        /// <summary>
        /// Both filters are optional and default to null. GetCalculationTimeBookingsAsync takes the
        /// same interval and staff filters but returns CalculationTimeBookingDto and has no
        /// deletion-state parameter.
        /// </summary>
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsAsync(ITimeFrame interval = null, IEnumerable<long> staffIds = null, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);
        /// <summary>
        /// Scoped to one staff id and a CalculationMonthDto rather than a free ITimeFrame.
        /// </summary>
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForMonthAsync(CalculationMonthDto calculationMonth, long staffId, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);
        Task<IEnumerable<CalculationTimeBookingDto>> GetCalculationTimeBookingsAsync(ITimeFrame interval = null, IEnumerable<long> staffIds = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// The three date-frame queries differ only in staff scope: a single staff id, all staff,
        /// or a staff group id. Each pairs an IDateFrame with a DayType.
        /// </summary>
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForDatesForSingleStaffAsync(IDateFrame dates, DayType dayType, long staffId, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForDatesForAllStaffAsync(IDateFrame dates, DayType dayType, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBookingDto>> GetTimeBookingsForDatesForStaffOfStaffGroupAsync(IDateFrame dates, DayType dayType, long staffGroupId, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);
        /// <summary>
        /// The calendar-day and working-day checks take a single Date and return one bool for one
        /// staff member.
        /// </summary>
        Task<bool> AreTimeBookingsForCalendarDayAvailableAsync(long staffId, Date calendarDate, CancellationToken cancellationToken = default);
        Task<bool> AreTimeBookingsForWorkingDayAvailableAsync(long staffId, Date workingDay, CancellationToken cancellationToken = default);
        /// <summary>
        /// Range variant keyed by Date, where each value is a nullable bool, so an entry may hold
        /// null besides true or false.
        /// </summary>
        Task<IDictionary<Date, bool?>> AreTimeBookingsForWorkingDayRangeAvailableAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default);
        Task<bool> AreTimeBookingsInIntervalAvailableAsync(long staffId, ITimeFrame interval, CancellationToken cancellationToken = default);
        /// <summary>
        /// Batch form of AreTimeBookingsInIntervalAvailableAsync for one staff member, returning
        /// one bool per ITimeFrame key.
        /// </summary>
        Task<IDictionary<ITimeFrame, bool>> AreTimeBookingsInIntervalsAvailableAsync(long staffId, IEnumerable<ITimeFrame> intervals, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes a plain DateTime and spans all staff.
        /// GetLastTimeBookingsOfStaffBeforeTimestampAsync is scoped to one staff id and takes a
        /// DateTimeOffset.
        /// </summary>
        Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfAllStaffAsync(System.DateTime timestamp, int maximalAmount, CancellationToken cancellationToken = default);
        /// <summary>
        /// All four criteria (staff id, DateTimeOffset, booking type and origin) are passed
        /// together and answered with a single bool.
        /// </summary>
        Task<bool> IsTimeBookingAvailableAsync(long staffId, System.DateTimeOffset timestamp, BookingType bookingType, BookingOriginType origin, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBookingDto>> GetLastTimeBookingsOfStaffBeforeTimestampAsync(long staffId, System.DateTimeOffset timestamp, int limit, TimeBookingDeletionStateForFiltering deletionState = TimeBookingDeletionStateForFiltering.NotDeleted, CancellationToken cancellationToken = default);
    }
}
