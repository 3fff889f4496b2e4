/*
 * Holds one flexible break placed onto a working day; the constructor copies each of its four
 * arguments unchanged into the matching settable property.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Calculation
{
    /// <summary>
    /// A flexible break placed onto a working day: DefinedDuration to be taken within BreakTimePeriod.
    /// </summary>
    public class DefinedFlexibleBreakAtWorkingDayDto
    {
        /// <summary>
        /// No argument is checked here, so a null period or a negative duration is stored as given.
        /// </summary>
        public DefinedFlexibleBreakAtWorkingDayDto(ITimeFrame breakTimePeriod, bool isForced, bool subtractBreakFromWorkingTime, TimeSpan definedDuration)
        {
            BreakTimePeriod = breakTimePeriod;
            IsForced = isForced;
            SubtractBreakFromWorkingTime = subtractBreakFromWorkingTime;
            DefinedDuration = definedDuration;
        }

        public ITimeFrame BreakTimePeriod { get; set; }

        public bool IsForced { get; set; }

        public bool SubtractBreakFromWorkingTime { get; set; }

        public TimeSpan DefinedDuration { get; set; }
    }
}
