using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent.Evaluation
{
    /// <summary>
    /// A configuration of a period dependent premium prepared for the calculation.
    /// </summary>
    public class DefinedPeriodDependentPremiumConfigurationDto
    {
        public DefinedPeriodDependentPremiumConfigurationDto(PeriodDependentPremiumConfigurationDto configuration)
        {
            CheckUtils.EnsureNotNull(configuration);

            From = configuration.From;
            To = configuration.To;
            PercentalPremium = configuration.PercentalPremium;
            WeekdaysAssignment = configuration.WeekdaysAssignment;
        }

        public TimeSpan From { get; }

        public TimeSpan To { get; }

        public double PercentalPremium { get; }

        public PremiumWeekdaysAssignmentDto WeekdaysAssignment { get; }

        private bool IsRunningOverMidnight => To <= From;

        /// <summary>
        /// The range as it belongs to the working day of the given date: 22:00 to 06:00 on 1 Jan gives 1 Jan 22:00 to 2 Jan 06:00.
        /// </summary>
        public IEnumerable<TimeFrame> GetPossibleTimeFramesOnWorkingDay(Date date)
        {
            DateTime day = date.DateTime;
            DateTime end = IsRunningOverMidnight ? day.AddDays(1) + To : day + To;

            return new[] { new TimeFrame(day + From, end) };
        }

        /// <summary>
        /// The parts of the range that lie on the given calendar day: 22:00 to 06:00 on 1 Jan gives 1 Jan 00:00 to 06:00 and 1 Jan 22:00 to 2 Jan 00:00.
        /// </summary>
        public IEnumerable<TimeFrame> GetPossibleTimeFramesOnCalendarDay(Date date)
        {
            DateTime day = date.DateTime;
            var timeFrames = new List<TimeFrame>();

            if (!IsRunningOverMidnight)
            {
                timeFrames.Add(new TimeFrame(day + From, day + To));
                return timeFrames;
            }

            if (To > TimeSpan.Zero)
            {
                timeFrames.Add(new TimeFrame(day, day + To));
            }

            if (From < TimeSpan.FromDays(1))
            {
                timeFrames.Add(new TimeFrame(day + From, day.AddDays(1)));
            }

            return timeFrames;
        }
    }
}
