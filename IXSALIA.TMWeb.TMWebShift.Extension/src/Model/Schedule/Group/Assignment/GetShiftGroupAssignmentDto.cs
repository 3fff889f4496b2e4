/*
 * Read form of a shift group assignment, filled from its entity. It holds the id, the staff member
 * reduced to basic staff data, the optional shift group, and the start converted to an Itenso
 * Date.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;

using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;
using IXSALIA.TMWeb.TMWebModel.Staff;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment
{
	public class GetShiftGroupAssignmentDto
	{
		public GetShiftGroupAssignmentDto()
		{
		}
		public GetShiftGroupAssignmentDto(ShiftGroupAssignmentEntity entity)
		{
			ImportEntity(entity);
		}

		public long Id { get; set; }

		public BasicStaffDto Staff { get; set; }

		public ShiftGroupOfAssignmentDto ShiftGroup { get; set; }

		public Date StartOfAssignment { get; set; }

		private void ImportEntity(ShiftGroupAssignmentEntity entity)
		{
			IXSALIA.Library.Utils.Common.CheckUtils.EnsureNotNull(entity);

			Id = entity.Id;

			// Staff is dereferenced unconditionally, so the entity's staff must be loaded. The
			// shift group, by contrast, may be null.
			Staff = entity.Staff.ToDto().ToBasicStaffDto();

			ShiftGroup = entity.ShiftGroup != null ? new ShiftGroupOfAssignmentDto(entity.ShiftGroup) : null;

			StartOfAssignment = entity.StartOfAssignment.ToItensoDate();
		}
	}
}
