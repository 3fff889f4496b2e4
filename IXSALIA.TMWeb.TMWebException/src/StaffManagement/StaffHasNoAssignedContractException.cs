/*
 * Reports that a staff member has no contract assigned on a given date. The date and staff details
 * are kept in fields and exposed as error parameters, while the message passed to the base is
 * empty.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    /// <summary>
    /// the StaffHasNoAssignedContractException class.
    /// </summary>
    [Serializable()]
    public class StaffHasNoAssignedContractException : TMWebBaseException
    {
        /// <summary>
        /// The day on which no contract applies. It feeds the day parameter.
        /// </summary>
        private readonly Itenso.TimePeriod.Date date;
        private readonly long staffNumber;
        private readonly string staffFirstName;
        private readonly string staffLastName;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="StaffHasNoAssignedContractException"/> class.
        /// </summary>
        /// <param name="date">the relevant date</param>
        public StaffHasNoAssignedContractException(Itenso.TimePeriod.Date date, long staffNumber, string staffFirstName,string staffLastName) 
            : base (ExceptionType.StaffHasNoAssignedContractException, string.Empty)
        {
            this.date = date;
            this.staffNumber = staffNumber;
            this.staffFirstName = staffFirstName;
            this.staffLastName = staffLastName;
        }

        /// <summary>
        /// Returns two parameters in fixed order, staff first and then the day. A new array is
        /// built on each read.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => new BaseErrorParameter[]
        {
            new StaffErrorParameter(staffNumber, staffFirstName, staffLastName), new DayErrorParameter(date)
        };
    }
}
