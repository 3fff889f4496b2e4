using IXSALIA.Plus7.Model.Dto.Date;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.Overall
{
    /// <summary>
    /// Header data shown on the staff info screen.
    /// </summary>
    public class OverallStaffInfoSyncDto
    {
        /// <summary>
        /// Gets the id of the staff. This is the actual database id of the staff.
        /// Please use this for querying all other staff infos (e.g. booked time) from your staff info
        /// provider. Do not ever use the identification token, since it is unreliable and therefore inappropriate.
        /// </summary>
        public long Id { get; set; }

        public string Forename { get; set; }
        public string Surname { get; set; }

        public long StaffNumber { get; set; }
        public DateForSyncDto CurrentWorkingDay { get; set; }
    }
}
