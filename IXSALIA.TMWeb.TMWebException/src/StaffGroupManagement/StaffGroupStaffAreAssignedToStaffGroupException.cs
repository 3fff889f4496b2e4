/*
 * Reports that staff are still assigned to a staff group. Each staff member is exposed as a staff
 * error parameter built from number, forename and surname.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffGroupStaffAreAssignedToStaffGroupException : TMWebBaseException
    {
        private readonly IEnumerable<MinimalStaffDto> staff;

        /// <summary>
        /// Starts from an empty list, so Parameters yields no entries.
        /// </summary>
        public StaffGroupStaffAreAssignedToStaffGroupException() : this(new List<MinimalStaffDto>()) { }

        public StaffGroupStaffAreAssignedToStaffGroupException(IEnumerable<MinimalStaffDto> staff) : base (ExceptionType.StaffGroupStaffAreAssignedToStaffGroupException)
        {
            // Select wraps the passed sequence lazily, so the sequence is read only when
            // Parameters is read. A null argument throws ArgumentNullException here.
            this.staff = staff.Select(x => x);
        }
        
        public override IEnumerable<BaseErrorParameter> Parameters => staff.Select(x => new StaffErrorParameter(x.StaffNumber, x.Forename, x.Surname)).ToList();
    }
}
