using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Calculation
{
    /// <summary>
    /// A fixed break placed onto a working day.
    /// </summary>
    public class DefinedFixedBreakAtWorkingDayDto
    {
        public DefinedFixedBreakAtWorkingDayDto(ITimeFrame breakTimePeriod)
        {
            BreakTimePeriod = breakTimePeriod;
        }

        public ITimeFrame BreakTimePeriod { get; set; }
    }
}
