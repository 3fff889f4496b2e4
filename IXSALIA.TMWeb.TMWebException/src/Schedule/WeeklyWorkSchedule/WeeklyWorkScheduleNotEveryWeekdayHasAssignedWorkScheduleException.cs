/*
 * Reports a weekly work schedule with some weekday lacking a work schedule, either bare or with
 * the schedule's id and name. The two-argument constructor builds the message from both values and
 * keeps them so Parameters can return one IdAndNameErrorParameter. The bare constructor leaves the
 * id at its default of zero, which Parameters treats as meaning no schedule.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException : TMWebBaseException
    {
        private readonly long weeklyWorkScheduleId;
        private readonly string weeklyWorkScheduleName;

        public WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException()
            : base(ExceptionType.WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException)
        { }

        public WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException(long weeklyWorkScheduleId, string weeklyWorkScheduleName)
            : base(ExceptionType.WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkScheduleException, GenerateExceptionMessage(weeklyWorkScheduleId, weeklyWorkScheduleName))
        {
            this.weeklyWorkScheduleId = weeklyWorkScheduleId;
            this.weeklyWorkScheduleName = weeklyWorkScheduleName;
        }

        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // A zero id marks the bare constructor, so an empty list is returned; a zero id
                // passed in explicitly behaves the same way.
                if (weeklyWorkScheduleId != 0)
                {
                    return new List<BaseErrorParameter>() { new IdAndNameErrorParameter(weeklyWorkScheduleId, weeklyWorkScheduleName) };
                }
                return new List<BaseErrorParameter>();
            }
        }

        /// <summary>
        /// Puts the name before the id, so 'Early' with id 3 gives '... schedule Early (id: 3) has
        /// ...'.
        /// </summary>
        private static string GenerateExceptionMessage(long weeklyWorkScheduleId, string weeklyWorkScheduleName) =>
            string.Format("not every weekday of the weekly work schedule {0} (id: {1}) has an assigned work schedule", weeklyWorkScheduleName, weeklyWorkScheduleId);
    }
}
