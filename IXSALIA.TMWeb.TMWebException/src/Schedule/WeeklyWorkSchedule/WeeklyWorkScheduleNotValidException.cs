/*
 * Reports an invalid weekly work schedule in three forms: bare, with id and name, or with id, name
 * and an inner TMWebBaseException. Only the three-argument form builds a message, but both forms
 * with arguments keep the id and name for Parameters.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class WeeklyWorkScheduleNotValidException : TMWebBaseException
    {
        private readonly long weeklyWorkScheduleId;
        private readonly string weeklyWorkScheduleName;

        /// <summary>
        /// Leaves the id at zero, so Parameters returns an empty list.
        /// </summary>
        public WeeklyWorkScheduleNotValidException() : base(ExceptionType.WeeklyWorkScheduleNotValidException)
        { }

        /// <summary>
        /// Passes no message to the base, so the id and name surface only through Parameters.
        /// </summary>
        public WeeklyWorkScheduleNotValidException(long weeklyWorkScheduleId, string weeklyWorkScheduleName) : base(ExceptionType.WeeklyWorkScheduleNotValidException)
        {
            this.weeklyWorkScheduleId = weeklyWorkScheduleId;
            this.weeklyWorkScheduleName = weeklyWorkScheduleName;
        }

        public WeeklyWorkScheduleNotValidException(long weeklyWorkScheduleId, string weeklyWorkScheduleName, TMWebBaseException innerException)
            : base(ExceptionType.WeeklyWorkScheduleNotValidException, GenerateExceptionMessage(weeklyWorkScheduleId, weeklyWorkScheduleName), innerException)
        {
            this.weeklyWorkScheduleId = weeklyWorkScheduleId;
            this.weeklyWorkScheduleName = weeklyWorkScheduleName;
        }

        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // A zero id means no schedule was supplied; an explicit zero id also yields an
                // empty list.
                if (weeklyWorkScheduleId != 0)
                {
                    return new List<BaseErrorParameter>() { new IdAndNameErrorParameter(weeklyWorkScheduleId, weeklyWorkScheduleName) };
                }
                return new List<BaseErrorParameter>();
            }
        }

        /// <summary>
        /// Puts the name before the id, so 'Early' and 12 give 'the weekly work schedule Early (id:
        /// 12) is not valid'.
        /// </summary>
        private static string GenerateExceptionMessage(long weeklyWorkScheduleId, string weeklyWorkScheduleName) =>
            string.Format("the weekly work schedule {0} (id: {1}) is not valid", weeklyWorkScheduleName, weeklyWorkScheduleId);
    }
}
