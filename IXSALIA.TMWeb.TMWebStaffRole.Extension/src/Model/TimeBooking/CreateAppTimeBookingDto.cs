using System;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.Model.TimeBooking
{
    /// <summary>
    /// One booking the app asks for: ClientTimestamp is when the app took it, RelevantTimestamp the
    /// time it books.
    /// </summary>
    public class CreateAppTimeBookingDto
    {
        public long StaffId { get; set; }
        public DateTimeOffset ClientTimestamp { get; set; }
        public DateTimeOffset RelevantTimestamp { get; set; }
        public AppBookingType Type { get; set; }
    }
}
