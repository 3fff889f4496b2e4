/*
 * Keeps the missing weekly schedule id and returns it inside an overridden Message, so id 6 yields
 * 'week work schedule with the id 6 does not exist'.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WeeklyWorkScheduleNotFoundException : TMWebBaseException
    {
        private readonly long weeklyWorkScheduleId;

        public WeeklyWorkScheduleNotFoundException(long weeklyWorkScheduleId) : base(ExceptionType.WeeklyWorkScheduleNotFoundException)
        {
            this.weeklyWorkScheduleId = weeklyWorkScheduleId;
        }

        public override string Message => string.Format("week work schedule with the id {0} does not exist", weeklyWorkScheduleId);
    }
}
