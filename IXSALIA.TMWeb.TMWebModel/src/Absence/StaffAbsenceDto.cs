using IXSALIA.TMWeb.TMWebModel.Staff;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    /// <summary>
    /// Absence of a single staff member.
    /// </summary>
    [Serializable]
    public class StaffAbsenceDto : AbsenceDto
    {
        public StaffAbsenceDto()
        {
        }

        public StaffAbsenceDto(long absenceCauseId, long staffId)
            : base(absenceCauseId)
        {
            StaffId = staffId;
        }

        public override AbsenceType GetAbsenceType()
        {
            return AbsenceType.StaffAbsence;
        }

        public StaffDto Staff { get; set; }

        public long StaffId { get; set; }

        /// <summary>
        /// Shallow copy: cause, staff and weekday validity objects are shared with the original.
        /// </summary>
        public StaffAbsenceDto Copy()
        {
            return (StaffAbsenceDto)MemberwiseClone();
        }
    }
}
