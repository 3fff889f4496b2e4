/*
 * Extends the absence comparison with the staff member: two staff absences match only when the
 * absence fields agree and their StaffId is equal. The hash adds StaffId's hash, weighted by 11,
 * to the absence hash.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
    public class AbsenceOfStaffDtoComparerForChangeHistory : AbsenceDtoComparerForChangeHistory, IEqualityComparer<StaffAbsenceDto>
    {
        #region Methods

        public bool Equals(StaffAbsenceDto first,
                           StaffAbsenceDto second)
        {
            if ((base.Equals(first, second) == false))
            {
                return false;
            }

            return first.StaffId == second.StaffId;
        }
        public int GetHashCode(StaffAbsenceDto absenceOfStaff)
        {
            return base.GetHashCode(absenceOfStaff) + absenceOfStaff.StaffId.GetHashCode() * 11;
        }
        #endregion // Methods
    }
}
