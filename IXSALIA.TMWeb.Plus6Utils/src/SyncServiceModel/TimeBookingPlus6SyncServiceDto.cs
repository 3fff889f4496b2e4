using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;

namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
    /// <summary>
    ///     A time booking.
    /// </summary>
    public class TimeBookingPlus6SyncServiceDto
    {
        /// <summary>
        ///     Get/set the staff identification token.
        /// </summary>
        public int MediaId { get; set; }

        /// <summary>
        ///     Get/set the staff number of the staff member who was the booking.
        /// </summary>
        public int StaffNumber { get; set; }

        /// <summary>
        ///     Get/set the timestamp of the booking.
        /// </summary>
        public DateTime BookingTimestamp { get; set; }

        /// <summary>
        ///     Get/set the booking type.
        /// </summary>
        public BookingTypePlus6SyncService BookingType { get; set; }

        /// <summary>
        ///     Get/set the id of the terminal where the booking was done.
        /// </summary>
        public int TerminalId { get; set; }

        /// <summary>
        ///     Converts to a plus6 time booking.
        /// </summary>
        /// <returns>A plus6 time booking</returns>
        public Plus6TimeBookingDto ToPlus6TimeBooking()
        {
            // All fields are copied one to one, so the booking type value passes through
            // unchanged.
            var plus6TimeBooking = new Plus6TimeBookingDto
            {
                MediaId = MediaId,
                StaffNumber = StaffNumber,
                BookingTimestamp = BookingTimestamp,
                BookingType = (Plus6BookingType) BookingType,
                TerminalId = TerminalId
            };

            // A new instance on every call; changes to the result do not affect this object.
            return plus6TimeBooking;
        }
    }
}
