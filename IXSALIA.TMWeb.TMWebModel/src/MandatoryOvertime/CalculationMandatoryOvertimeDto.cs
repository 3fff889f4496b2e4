using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// A mandatory overtime of a staff member as the calculation uses it.
    /// </summary>
    public class CalculationMandatoryOvertimeDto
    {
        public CalculationMandatoryOvertimeDto()
        {
        }

        public long StaffId { get; set; }

        public IDateFrame WorkingDays { get; set; }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }

        /// <summary>
        /// Places StartTime to EndTime onto the working day with the given validity time period;
        /// an EndTime before StartTime ends on the next day. TimeFrame.Never if it does not fit
        /// inside the working day.
        /// </summary>
        public ITimeFrame GenerateMandatoryOvertimeTimeFrameForWorkingDay(ITimeFrame validityTimePeriodOfWorkingDay)
        {
            CheckUtils.EnsureNotNull(validityTimePeriodOfWorkingDay);

            return DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(validityTimePeriodOfWorkingDay, StartTime, EndTime);
        }
    }
}
