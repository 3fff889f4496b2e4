using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// Working times cut off by rounding as punishment for a working time period violation.
    /// </summary>
    public class WorkingTimesRoundingDueToPeriodViolationDto
    {
        public WorkingTimesRoundingDueToPeriodViolationDto() { }

        /// <summary>
        /// The working times touched by the rounding, before it.
        /// </summary>
        public ITimeFrameEnumeration Before { get; set; }

        /// <summary>
        /// The working time at the rounded edge, after the rounding; null if nothing is left.
        /// </summary>
        public ITimeFrame After { get; set; }

        /// <summary>
        /// The parts of the working times cut off by the rounding.
        /// </summary>
        public ITimeFrameEnumeration RoundedWorkingTimes { get; set; }

        /// <summary>
        /// Duration of RoundedWorkingTimes.
        /// </summary>
        public TimeSpan ReducedWorkingTimes { get; set; }
    }
}
