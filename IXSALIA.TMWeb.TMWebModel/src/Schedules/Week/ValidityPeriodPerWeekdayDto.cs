using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    /// <summary>
    ///     Dto describing the validity period of a working day, relative to midnight of that day.
    ///     A working day always spans 24 hours.
    /// </summary>
    public class ValidityPeriodPerWeekdayDto : IEquatable<ValidityPeriodPerWeekdayDto>
    {
        public ValidityPeriodPerWeekdayDto()
        {
        }

        /// <summary>
        /// Copies RelativeStart from the source, which must not be null.
        /// </summary>
        public ValidityPeriodPerWeekdayDto(ValidityPeriodPerWeekdayDto validityPeriodPerWeekdayDto)
        {
            RelativeStart = validityPeriodPerWeekdayDto.RelativeStart;
        }

        /// <summary>
        ///     Gets or sets the start of the working day relative to midnight.
        /// </summary>
        public TimeSpan RelativeStart { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// The end is always exactly one day after the start. A RelativeStart of 6 hours gives
        /// 06:00 on the working day to 06:00 on the next day. A RelativeStart of -2 hours gives
        /// 22:00 on the previous day to 22:00 on the working day.
        /// </summary>
        public void GetStartAndEndOfWorkingDay(Date workingDay, out DateTime startOfDay, out DateTime endOfDay)
        {
            var oneDay = TimeSpan.FromDays(1);

            startOfDay = workingDay.DateTime.Date + RelativeStart;
            endOfDay = workingDay.DateTime.Date + (RelativeStart + oneDay);
        }

        /// <summary>
        /// Uses the same bounds as GetStartAndEndOfWorkingDay, built with IntervalEdge.Open. Keep
        /// both methods in step when the bounds change.
        /// </summary>
        public ITimeFrame GetWorkingDayAsInterval(Date workingDay)
        {
            var start = workingDay.DateTime.Date + RelativeStart;
            var end = workingDay.DateTime.Date + (RelativeStart + TimeSpan.FromDays(1));

            return new TimeFrame(start, end, IntervalEdge.Open);
        }

        /// <inheritdoc />
        public bool Equals(ValidityPeriodPerWeekdayDto other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only RelativeStart decides equality.
            return other != null && RelativeStart == other.RelativeStart;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as ValidityPeriodPerWeekdayDto;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Built from RelativeStart alone to match Equals.
            return 11 + RelativeStart.GetHashCode() * 17;
        }

        /// <summary>
        ///     Gets start and end of the working day for each of the seven weekdays.
        /// </summary>
        public TimeSpan[,] GetAsArray()
        {
            // All seven rows are identical because one RelativeStart applies to every weekday.
            // Column 0 is the start and column 1 the end. A RelativeStart of 2 hours gives 02:00
            // and 26:00, so the end can exceed 24 hours.
            var end = RelativeStart + TimeSpan.FromHours(24);

            return new TimeSpan[,]
            {
                { RelativeStart, end },
                { RelativeStart, end },
                { RelativeStart, end },
                { RelativeStart, end },
                { RelativeStart, end },
                { RelativeStart, end },
                { RelativeStart, end }
            };
        }
    }
}
