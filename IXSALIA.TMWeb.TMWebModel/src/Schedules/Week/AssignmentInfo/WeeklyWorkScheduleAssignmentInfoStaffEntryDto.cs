namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week.AssignmentInfo
{
    /// <summary>
    ///     Details of staff assignment
    /// </summary>
    using Itenso.TimePeriod;

    /// <summary>
    /// Flat row with staff and contract data for one assignment. AssignedFrom always holds a date.
    /// Only AssignedTo can be null, which means an open end.
    /// </summary>
    public class WeeklyWorkScheduleAssignmentInfoStaffEntryDto
    {
        public WeeklyWorkScheduleAssignmentInfoStaffEntryDto()
        {
        }

        public long StaffId { get; set; }
        public long StaffNumber { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public long ContractId { get; set; }
        public long ContractNumber { get; set; }
        public string ContractName { get; set; }
        public global::Itenso.TimePeriod.Date AssignedFrom { get; set; }

        /// <summary>
        /// The date where the assignment "to" ends. May be null, then the assignment has no current end date.
        /// If contract is open ended value might also be null.
        /// </summary>
        public global::Itenso.TimePeriod.Date? AssignedTo { get; set; }
    }
}
