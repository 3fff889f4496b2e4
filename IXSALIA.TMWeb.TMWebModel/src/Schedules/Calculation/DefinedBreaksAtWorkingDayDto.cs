using System.Collections.Generic;
using System.Linq;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Calculation
{
    /// <summary>
    /// The breaks a daily work schedule defines, placed onto one working day.
    /// </summary>
    public class DefinedBreaksAtWorkingDayDto
    {
        public DefinedBreaksAtWorkingDayDto(Date workingDay)
        {
            WorkingDay = workingDay;
        }

        public Date WorkingDay { get; set; }

        public IEnumerable<DefinedFixedBreakAtWorkingDayDto> FixedBreaks { get; set; } = Enumerable.Empty<DefinedFixedBreakAtWorkingDayDto>();

        public IEnumerable<DefinedFlexibleBreakAtWorkingDayDto> FlexibleBreaks { get; set; } = Enumerable.Empty<DefinedFlexibleBreakAtWorkingDayDto>();

        public IEnumerable<DefinedWorkingTimeDependentBreakAtWorkingDayDto> WorkingTimeDependentBreaks { get; set; } = Enumerable.Empty<DefinedWorkingTimeDependentBreakAtWorkingDayDto>();

        public IEnumerable<DefinedWorkingDayBreakAtWorkingDayDto> WorkingDayBreaks { get; set; } = Enumerable.Empty<DefinedWorkingDayBreakAtWorkingDayDto>();

        /// <summary>
        /// True if any break of any kind is defined; null lists count as empty.
        /// </summary>
        public bool AreBreaksDefined
        {
            get
            {
                return (FixedBreaks?.Any() ?? false) || (FlexibleBreaks?.Any() ?? false)
                    || (WorkingTimeDependentBreaks?.Any() ?? false) || (WorkingDayBreaks?.Any() ?? false);
            }
        }
    }
}
