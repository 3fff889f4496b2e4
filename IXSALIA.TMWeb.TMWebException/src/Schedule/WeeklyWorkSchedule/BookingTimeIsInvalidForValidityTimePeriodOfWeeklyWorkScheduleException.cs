/*
 * Records a weekly work schedule's number and name and exposes them as a single
 * NumberAndNameErrorParameter; no message is passed to the base.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule
{
    public class BookingTimeIsInvalidForValidityTimePeriodOfWeeklyWorkScheduleException : TMWebBaseException
    {
        private readonly long weeklyWorkScheduleNumber;
        private readonly string weeklyWorkScheduleName;

        public BookingTimeIsInvalidForValidityTimePeriodOfWeeklyWorkScheduleException(long weeklyWorkScheduleNumber, string weeklyWorkScheduleName)
            : base(ExceptionType.WeeklyWorkScheduleBookingTimeIsInvalidForValidityTimePeriodException)
        {
            this.weeklyWorkScheduleNumber = weeklyWorkScheduleNumber;
            this.weeklyWorkScheduleName = weeklyWorkScheduleName;
        }

        /// <summary>
        /// Builds a new one-element array on every read from the stored number and name.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => new NumberAndNameErrorParameter[] { new NumberAndNameErrorParameter(weeklyWorkScheduleNumber, weeklyWorkScheduleName) };
    }
}
