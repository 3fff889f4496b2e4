/*
 * Stores the missing daily work schedule id and formats it into Message on each read, so id 8
 * gives '... with the id 8 does not exist'.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class DailyWorkScheduleNotFoundException : TMWebBaseException
    {
        private readonly long dayWorkScheduleId;

        public DailyWorkScheduleNotFoundException(long dayWorkScheduleId) : base(ExceptionType.DailyWorkScheduleNotFoundException)
        {
            this.dayWorkScheduleId = dayWorkScheduleId;
        }

        public override string Message => string.Format("daily work schedule with the id {0} does not exist", dayWorkScheduleId);
    }
}
