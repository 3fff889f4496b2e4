/*
 * Reports that an absence already exists for a single day or for a time range. Each constructor
 * records only one of the two, and Parameters reports whichever was set.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using Itenso.TimePeriod;
    using System.Collections.Generic;

    public class AbsenceForTimeRangeIsAlreadyExistingException : TMWebBaseException
    {
        /// <summary>
        /// Nullable so that, when the time-range constructor is used, the Parameters getter can
        /// tell that no day was given.
        /// </summary>
        private readonly Date? date;

        private readonly ITimeRange timeRange;

        public AbsenceForTimeRangeIsAlreadyExistingException(Date date)
            : base(ExceptionType.AbsenceForTimeRangeIsAlreadyExistingException)
        {
            this.date = date;
        }

        public AbsenceForTimeRangeIsAlreadyExistingException(ITimeRange timeRange)
            : base(ExceptionType.AbsenceForTimeRangeIsAlreadyExistingException)
        {
            this.timeRange = timeRange;
        }

        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // A new list is built on each read. With the day constructor it holds one day
                // parameter, and with the range constructor one time-range parameter.
                IList<BaseErrorParameter> parameters = new List<BaseErrorParameter>();
                if (date != null)
                {
                    parameters.Add(new DayErrorParameter(date.Value));
                }
                if (timeRange != null)
                {
                    parameters.Add(new TimeRangeErrorParameter(timeRange));
                }

                return parameters;
            }
        }
    }
}
