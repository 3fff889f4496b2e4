/*
 * Adds a terminal id to the time booking that is sent to sync.
 */
namespace IXSALIA.Plus7.Model.Dto.TimeBooking
{
    public class SendTimeBookingToBackendDto : SendTimeBookingToSyncDto
    {
        public long TerminalId { get; set; }
    }
}
