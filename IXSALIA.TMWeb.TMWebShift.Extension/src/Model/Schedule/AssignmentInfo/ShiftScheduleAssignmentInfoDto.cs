/*
 * Pairs one shift schedule's id with the staff entries assigned to it; the type carries data only.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.AssignmentInfo
{
	public class ShiftScheduleAssignmentInfoDto
	{
		public ShiftScheduleAssignmentInfoDto()
		{
		}
		public long ShiftScheduleId { get; set; }
		/// <summary>
		/// Stays null after the parameterless constructor until a caller sets it.
		/// </summary>
		public IEnumerable<ShiftScheduleAssignmentInfoStaffEntryDto> AssignedStaff { get; set; }
	}
}
