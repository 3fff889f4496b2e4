/*
 * Tags a caller-supplied message with DailyShiftScheduleNotValidException and keeps no schedule
 * ids or error parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class DailyShiftScheduleNotValidException : TMWebBaseException
    {
        public DailyShiftScheduleNotValidException(string message) : base(ExceptionType.DailyShiftScheduleNotValidException, message)
        { }
    }
}
