/*
 * Reports whether the time booking with the given id was processed successfully.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public class TimeBookingProcessingResultDto
    {
        public long TimeBookingId { get; set; }
        public bool WasSuccessful { get; set; }
    }
}
