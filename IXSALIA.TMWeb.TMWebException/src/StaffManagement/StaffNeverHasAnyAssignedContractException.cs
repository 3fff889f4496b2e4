/*
 * Reports that a staff member has never had any contract assigned. It can optionally carry the
 * staff number and names for a staff error parameter.
 */
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffNeverHasAnyAssignedContractException : TMWebBaseException
    {
        private readonly long staffNumber;
        private readonly string staffFirstName;
        private readonly string staffLastName;
        
        public StaffNeverHasAnyAssignedContractException() : base(ExceptionType.StaffNeverHasAnyAssignedContractException) { }

        /// <summary>
        /// Chains to the parameterless constructor for the base setup, then stores the staff
        /// details.
        /// </summary>
        public StaffNeverHasAnyAssignedContractException(long staffNumber, string staffFirstName, string staffLastName) : this()
        {
            this.staffNumber = staffNumber;
            this.staffFirstName = staffFirstName;
            this.staffLastName = staffLastName;
        }

        /// <summary>
        /// A staff number of 0, as left by the parameterless constructor, yields an empty list. Any
        /// other number, such as 12, yields one staff parameter.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => staffNumber != 0L ? new BaseErrorParameter[]
        {
            new StaffErrorParameter(staffNumber, staffFirstName, staffLastName)
        }.ToList() : new List<BaseErrorParameter>();
    }
}
