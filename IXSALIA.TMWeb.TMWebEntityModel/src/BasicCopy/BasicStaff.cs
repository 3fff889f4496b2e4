using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebEntityModel.BasicCopy
{
    /// <summary>
    /// A copy of the basic data of a staff member as an error entry names it. The staff member's
    /// own id is kept in StaffId; the copy stays when the staff member is removed.
    /// </summary>
    public class BasicStaff
    {
        public BasicStaff()
        {
        }

        public BasicStaff(BasicStaffDto dto)
        {
            StaffId = dto.Id;
            Forename = dto.Forename;
            Surname = dto.Surname;
            StaffNumber = dto.StaffNumber;
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public long StaffNumber { get; set; }

        public BasicStaffDto ToDto()
        {
            return new BasicStaffDto
            {
                Id = StaffId,
                Forename = Forename,
                Surname = Surname,
                StaffNumber = StaffNumber
            };
        }
    }
}
