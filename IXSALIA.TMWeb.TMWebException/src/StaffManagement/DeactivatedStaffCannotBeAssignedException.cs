/*
 * Reports that a deactivated staff member cannot be assigned. It stores the staff number and names
 * to expose them as one staff error parameter, and passes no message to the base.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class DeactivatedStaffCannotBeAssignedException : TMWebBaseException
    {
        private readonly long staffNumber;
        private readonly string firstName;
        private readonly string lastName;

        public DeactivatedStaffCannotBeAssignedException(long staffNumber, string firstName, string lastName) : base(ExceptionType.DeactivatedStaffCannotBeAssignedException)
        {
            this.staffNumber = staffNumber;
            this.firstName = firstName;
            this.lastName = lastName;
        }

        /// <summary>
        /// Builds a new single-element array on each read, holding the staff number and names.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => new BaseErrorParameter[]
        {
            new StaffErrorParameter(staffNumber, firstName, lastName)
        };
    }
}
