/*
 * Describes one staff member's assignment to a shift schedule: who the staff member is, which
 * contract applies, and the days the assignment covers.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.AssignmentInfo
{
	public class ShiftScheduleAssignmentInfoStaffEntryDto
	{
		public ShiftScheduleAssignmentInfoStaffEntryDto()
		{
		}

		public long StaffId { get; set; }
		public long StaffNumber { get; set; }
		public string Forename { get; set; }
		public string Surname { get; set; }

		public long ContractId { get; set; }
		public long ContractNumber { get; set; }
		public string ContractName { get; set; }

		public Date AssignedFrom { get; set; }
		/// <summary>
		/// Nullable, unlike AssignedFrom, so an entry may have no end day.
		/// </summary>
		public Date? AssignedTo { get; set; }
	}
}
