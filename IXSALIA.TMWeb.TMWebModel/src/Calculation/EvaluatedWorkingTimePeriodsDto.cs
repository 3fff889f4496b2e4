using System;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// Evaluation of the booking time, flexitime and core time periods of a working day, with the
    /// corrections of the total time their violations cause.
    /// </summary>
    public class EvaluatedWorkingTimePeriodsDto
    {
        public EvaluatedWorkingTimePeriodsDto() { }

        public EvaluatedWorkingTimePeriodDto BookingTimePeriod { get; set; } = new EvaluatedWorkingTimePeriodDto();

        public EvaluatedWorkingTimePeriodDto FlexitimePeriod { get; set; } = new EvaluatedWorkingTimePeriodDto();

        public EvaluatedWorkingTimePeriodDto CoreTimePeriod { get; set; } = new EvaluatedWorkingTimePeriodDto();

        public TimeSpan TotalBookingTimePeriodCorrection
        {
            get { return CalculateCorrection(BookingTimePeriod); }
        }

        public TimeSpan TotalFlexitimePeriodCorrection
        {
            get { return CalculateCorrection(FlexitimePeriod); }
        }

        public TimeSpan TotalCoreTimePeriodCorrection
        {
            get { return CalculateCorrection(CoreTimePeriod); }
        }

        /// <summary>
        /// Sum of the corrections of all three kinds of periods.
        /// </summary>
        public TimeSpan TotalWorkingTimesCorrection
        {
            get { return TotalBookingTimePeriodCorrection + TotalFlexitimePeriodCorrection + TotalCoreTimePeriodCorrection; }
        }

        /// <summary>
        /// The corrections as deducted from the total time of the day: the booking time period
        /// correction only if positive.
        /// </summary>
        public TimeSpan TotalWorkingTimesCorrectionForTotalTimeCalculation
        {
            get
            {
                TimeSpan bookingTimePeriodCorrection = TotalBookingTimePeriodCorrection;
                return (bookingTimePeriodCorrection > TimeSpan.Zero ? bookingTimePeriodCorrection : TimeSpan.Zero)
                    + TotalFlexitimePeriodCorrection + TotalCoreTimePeriodCorrection;
            }
        }

        /// <summary>
        /// Reductions plus the working times cut off by roundings; missing parts count as zero.
        /// </summary>
        private static TimeSpan CalculateCorrection(EvaluatedWorkingTimePeriodDto evaluatedWorkingTimePeriod)
        {
            WorkingTimePeriodViolationPunishmentsDto punishments = evaluatedWorkingTimePeriod?.Punishments;
            if (punishments == null)
            {
                return TimeSpan.Zero;
            }

            TimeSpan reductions = TimeSpan.FromTicks(punishments.Reductions?.Sum(x => x.ReductionDuration.Ticks) ?? 0);
            TimeSpan roundings = TimeSpan.FromTicks(punishments.Roundings?.Where(x => x != null).Sum(x => x.ReducedWorkingTimes.Ticks) ?? 0);
            return reductions + roundings;
        }
    }
}
