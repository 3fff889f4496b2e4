/*
 * Reports that a staff member has no assigned contract on a day or over a time range. The day
 * constructor records only the day; the other records the range and the staff member. Parameters
 * builds its list from whatever was recorded.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using Itenso.TimePeriod;
    using System.Collections.Generic;

    /// <summary>   Exception indicating that no contract has been assigned
    ///             to a certain staff on a certain day or in a certain time frame.
    /// </summary>
    public class NoContractAssignedToStaffException : TMWebBaseException
    {
        private readonly ITimeRange timeRange;
        private readonly Date day;
        /// <summary>
        /// Set only by the time-range constructor, so with the day constructor this stays null and
        /// no staff parameter is added.
        /// </summary>
        private readonly MinimalStaffDto staff;

        public NoContractAssignedToStaffException(Date day) : base(ExceptionType.NoContractAssignedToStaff) 
        {
            this.day = day;
        }

        public NoContractAssignedToStaffException(ITimeRange timeRange, MinimalStaffDto staff) : base(ExceptionType.NoContractAssignedToStaff) 
        {
            this.timeRange = timeRange;
            this.staff = staff;
        }

        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                var parameters = new List<BaseErrorParameter>();
                // Any staff parameter comes first, built from the staff number, forename and
                // surname.
                if (staff != null)
                {
                    parameters.Add(new StaffErrorParameter(staff.StaffNumber, staff.Forename, staff.Surname));
                }

                // A range takes precedence, and the day is checked only when no range was
                // recorded. The range constructor therefore yields a staff parameter and a range
                // parameter, while the day constructor yields just a day parameter.
                if (timeRange != null)
                {
                    parameters.Add(new TimeRangeErrorParameter(timeRange));
                }
                else
                {
                    if (day != null)
                    {
                        parameters.Add(new DayErrorParameter(day));
                    }
                }

                return parameters;
            }
        }
    }
}
