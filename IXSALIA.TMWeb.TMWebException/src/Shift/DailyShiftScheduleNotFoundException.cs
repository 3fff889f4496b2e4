/*
 * Reports that no daily shift schedule exists for the given id, which is placed in the message.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    using ExceptionType = TMWebException.ExceptionType;

    public class DailyShiftScheduleNotFoundException : TMWebBaseException
    {
        public DailyShiftScheduleNotFoundException(long id) : base(ExceptionType.DailyShiftScheduleNotFoundException, $"daily shift schedule with id {id} was not found")
        {
        }
    }
}
