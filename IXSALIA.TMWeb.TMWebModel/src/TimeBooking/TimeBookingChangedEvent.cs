/*
 * Time booking changed event, built from an event kind and a booking, or from a new and an old
 * booking.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBooking
{
	public class TimeBookingChangedEvent : DtoChangedEvent<TimeBookingDto>
	{
		public TimeBookingChangedEvent(ChangedEventType changedEvent, TimeBookingDto timeBooking) : base(changedEvent, timeBooking)
		{
		}
		public TimeBookingChangedEvent(TimeBookingDto timeBooking, TimeBookingDto oldTimeBooking) : base(timeBooking, oldTimeBooking)
		{
		}
	}
}
