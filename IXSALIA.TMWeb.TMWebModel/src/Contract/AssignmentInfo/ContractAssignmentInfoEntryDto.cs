using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo
{
    /// <summary>
    /// One period a staff member is assigned to a contract; AssignedTo is null for an open end.
    /// </summary>
    public class ContractAssignmentInfoEntryDto
    {
        public ContractAssignmentInfoEntryDto()
        {
        }

        public long StaffId { get; set; }

        public long StaffNumber { get; set; }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public Date AssignedFrom { get; set; }

        public Date? AssignedTo { get; set; }
    }
}
