/*
 * Abstract base for an absence record that links to an absence cause, spans a day range, and
 * carries the settings for evaluating its duration and days. Every constructor chains to the
 * protected parameterless one, which sets the automatic full-or-half defaults. The day range is
 * exposed as both a time frame and a date frame, and both are built from the clamped last day. A
 * comparison helper checks only the evaluation settings and ignores the date range.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    [Serializable]
    public abstract class AbsenceDto
    {
        /// <summary>
        /// Backing field for LastDayOfAbsence; the getter clamps it so it never reads earlier than
        /// FirstDayOfAbsence.
        /// </summary>
        private Date lastDayOfAbsence;

        public abstract AbsenceType GetAbsenceType();

        protected AbsenceDto(MinimumAbsenceCauseDto absenceCause) : this()
        {
            AbsenceCause = absenceCause;
            // A null cause leaves AbsenceCauseId at the long default of zero.
            if(absenceCause != null)
            {
                AbsenceCauseId = absenceCause.Id;
            }
        }

        protected AbsenceDto(long absenceCauseId) : this()
        {
            AbsenceCauseId = absenceCauseId;
        }

        protected AbsenceDto()
        {
            CalculationTypeForAbsenceDuration = CalculationForAbsenceDurationType.AutoFullOrHalfAllocatedTime;
            DayEvaluation = AbsenceDayEvaluationType.AutoFullOrHalf;
        }

        public long Id { get; set; }

        public MinimumAbsenceCauseDto AbsenceCause { get; set; }

        public long AbsenceCauseId { get; set; }

        /// <summary>
        /// Holds the first day on which the absence occurs, i.e. employee might come to work at the second day of absence, the first day is here meant
        /// </summary>
        public Date FirstDayOfAbsence { get; set; }

        public Date LastDayOfAbsence
        {
            get
            {
                //ensure that lastDayOfAbsence is never before the firstDayOfAbsence
                var firstDay = FirstDayOfAbsence;
                // Example: a first day of the 10th and a stored last day of the 8th read back as
                // the 10th, giving a one-day absence.
                if (lastDayOfAbsence < firstDay)
                {
                    return firstDay;
                }

                return lastDayOfAbsence;
            }
            set
            {
                lastDayOfAbsence = value;
            }
        }

        public CalculationForAbsenceDurationType CalculationTypeForAbsenceDuration { get; set; }

        public TimeSpan? FixedDurationValue { get; set; }

        public bool IsOnlyValidAtWorkingDays { get; set; }

        public AbsenceDayEvaluationType DayEvaluation
        {
            get; set;
        }

        public ITimeFrame Interval
        {
            get
            {
                // Adds one day to the last day so that the last day is covered in full; a
                // single-day absence yields a frame one day long.
                return new TimeFrame(FirstDayOfAbsence.DateTime, LastDayOfAbsence.DateTime.AddDays(1), IntervalEdge.Closed);
            }
        }

        public IDateFrame DateFrame
        {
            // Uses the clamped last day too, so this frame never ends before it starts.
            get { return new DateFrame(FirstDayOfAbsence, LastDayOfAbsence); }
        }

        public AbsenceWeekdayValidityDto WeekdayValidity { get; set; }

        /// <summary>
        /// Compares only the cause id and the duration and day evaluation settings; Id,
        /// AbsenceCause, the day range and WeekdayValidity are not part of the check.
        /// </summary>
        public bool EqualsEvaluationRelevantParametersWithoutTimeRange(AbsenceDto other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            return AbsenceCauseId == other.AbsenceCauseId &&
                   CalculationTypeForAbsenceDuration == other.CalculationTypeForAbsenceDuration &&
                   FixedDurationValue == other.FixedDurationValue &&
                   IsOnlyValidAtWorkingDays == other.IsOnlyValidAtWorkingDays &&
                   DayEvaluation == other.DayEvaluation;
        }
    }
}
