/*
 * Reports that a time range lies outside the range it was expected to stay within. It keeps both
 * ranges and returns them through Parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Common
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using Itenso.TimePeriod;
    using System.Collections.Generic;
    using System.Linq;

    public class TimeRangeIsOutOfRangeException : TMWebBaseException
    {
        private readonly ITimeRange expectedTimeRange;
        private readonly ITimeRange actualTimeRange;

        public TimeRangeIsOutOfRangeException(ITimeRange expectedTimeRange, ITimeRange actualTimeRange)
            : base(ExceptionType.TimeRangeIsOutOfRangeException)
        {
            this.expectedTimeRange = expectedTimeRange;
            this.actualTimeRange = actualTimeRange;
        }

        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // Order matters to consumers: the expected range always comes first and the actual
                // range second. Cast turns the two time-range parameters into base parameters
                // before ToList builds a new list.
                return (new TimeRangeErrorParameter[] { new TimeRangeErrorParameter(expectedTimeRange), new TimeRangeErrorParameter(actualTimeRange) }).Cast<BaseErrorParameter>().ToList();
            }
        }
    }
}
