/*
 * Keeps the requested template id and overrides Message to format it on demand, so id 4 reads
 * 'daily work schedule template with the id 4 does not exist'.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class DailyWorkScheduleTemplateNotFoundException : TMWebBaseException
    {
        private readonly long dayWorkScheduleTemplateId;

        public DailyWorkScheduleTemplateNotFoundException(long dayWorkScheduleTemplateId) : base(ExceptionType.DailyWorkScheduleTemplateNotFoundException)
        {
            this.dayWorkScheduleTemplateId = dayWorkScheduleTemplateId;
        }

        public override string Message => string.Format("daily work schedule template with the id {0} does not exist", dayWorkScheduleTemplateId);
    }
}
