/*
 * Request data for assigning a staff member to a shift group of a schedule, starting on a given
 * day.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment
{
	public class CreateShiftGroupAssignmentDto
	{
		public long StaffId { get; set; }
		public long ShiftScheduleId { get; set; }
		/// <summary>
		/// Nullable, so an assignment can name no group.
		/// </summary>
		public long? ShiftGroupId { get; set; }
		public Date StartOfAssignment { get; set; }
	}
}
