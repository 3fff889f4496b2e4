/*
 * Models a daily clock interval between two Time values, which wraps past midnight when Start is
 * later than End. Duration, HasInside and ToTimeFrame each branch on Start <= End and handle the
 * wrapped case by pushing the end into the next day. Equality and hashing use only Start and End.
 */
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock
{
    using System;
    using Common;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

    using Itenso.TimePeriod;

    public class ClockTimeFrame : IClockTimeFrame, IEquatable<IClockTimeFrame>
    {
        #region Constructors

        public ClockTimeFrame(Time start, Time end)
        {
            Start = start;
            End = end;
        }

        #endregion

        #region Public Properties

        public Time Start { get; }

        public Time End { get; }

        public TimeSpan Duration
        {
            get
            {
                if (Start <= End)
                {
                    // When Start equals End, this branch gives a zero duration, not a full day.
                    return End.Duration - Start.Duration;
                }
                else
                {
                    // Wrapped case, e.g. 22:00–02:00: 02:00 plus one day is 26:00, and 26:00 minus
                    // 22:00 gives 4 hours.
                    return (End.Duration.Add(TimeSpan.FromDays(1))) - Start.Duration;
                }
            }
        }
        #endregion

        #region Public Methods

        #region IEquatable Implementation

        public override bool Equals(object obj)
        {
            // The `as` cast yields null for any object that is not a ClockTimeFrame, and the typed
            // overload then returns false.
            return this.Equals(obj as ClockTimeFrame);
        }

        public bool Equals(IClockTimeFrame other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.Start.Equals(other.Start) && this.End.Equals(other.End))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            int hashCode = -1676728671;
            // Multiply-and-add combining keeps equal Start/End pairs on equal hash codes, matching
            // Equals.
            hashCode = hashCode * -1521134295 + this.Start.GetHashCode();
            hashCode = hashCode * -1521134295 + this.End.GetHashCode();
            return hashCode;
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0:00}:{1:00} - {2:00}:{3:00}",this.Start.Hour, this.Start.Minute, this.End.Hour, this.End.Minute);
        }

        public bool HasInside(IClockTimeFrame other)
        {
            CheckUtils.EnsureNotNull(other);

            if (this.Start <= this.End)
            {
                return (other.Start >= this.Start) && (other.End <= this.End);
            }
            else
            {
                // wholly before midnight or wholly after midnight
                if (other.Start <= other.End)
                {
                    // For a wrapping frame such as 22:00–02:00, a non-wrapping frame counts as
                    // inside if it starts at or after 22:00 (e.g. 23:00–23:30) or ends at or
                    // before 02:00 (e.g. 01:00–01:30).
                    return (other.Start >= this.Start) || (other.End <= this.End);
                }
                else
                {
                    // from midnight
                    return (other.Start >= this.Start) && (other.End <= this.End);
                }
            }
        }

        public ITimeFrame ToTimeFrame(Date date)
        {
            DateTime start = date.DateTime.Add(this.Start.ToTimeSpan());
            DateTime end = date.DateTime.Add(this.End.ToTimeSpan());
            // A wrapped frame ends on the following day, e.g. 22:00–02:00 on a date runs from that
            // date 22:00 to the next date 02:00.
            if (this.Start > this.End)
            {
                end = end.AddDays(1);
            }

            return new TimeFrame(start, end, IntervalEdge.Open);
        }
        #endregion
    }
}
