using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Week
{
    /// <summary>
    /// Input for calculating one week: its year, its week number and the evaluated working days it
    /// contains.
    /// </summary>
    public class WeekCalculationBaseDto
    {
        public WeekCalculationBaseDto()
        {}

        /// <summary>
        /// Year of week
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// Week of year
        /// </summary>
        public int WeekOfYear { get; set; }

        /// <summary>
        /// The <see cref="EvaluatedWorkingDayDto"/>s of the week.
        /// </summary>
        public IEnumerable<EvaluatedWorkingDayDto> EvaluatedWorkingDays { get; set; }
    }
}
