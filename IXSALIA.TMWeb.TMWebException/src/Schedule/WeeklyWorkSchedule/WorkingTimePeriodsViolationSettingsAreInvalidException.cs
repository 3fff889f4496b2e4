/*
 * Takes no arguments, so the WorkingTimePeriodsViolationSettingsAreInvalidException tag is its
 * only content, without a message or error parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WorkingTimePeriodsViolationSettingsAreInvalidException : TMWebBaseException
    {
        public WorkingTimePeriodsViolationSettingsAreInvalidException() : base(ExceptionType.WorkingTimePeriodsViolationSettingsAreInvalidException)
        { }
    }
}
