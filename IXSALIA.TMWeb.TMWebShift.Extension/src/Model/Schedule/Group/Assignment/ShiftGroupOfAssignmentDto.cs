/*
 * Reduced view of a shift group inside assignment results, copying only id, number and name from a
 * non-null entity.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment
{
	public class ShiftGroupOfAssignmentDto
	{
		public ShiftGroupOfAssignmentDto()
		{
		}

		public ShiftGroupOfAssignmentDto(ShiftGroupEntity entity)
		{
			ImportEntity(entity);
		}

		public long Id { get; set; }

		public long Number { get; set; }

		public string Name { get; set; }

		private void ImportEntity(ShiftGroupEntity entity)
		{
			CheckUtils.EnsureNotNull(entity);

			Id = entity.Id;

			Number = entity.Number;

			Name = entity.Name;
		}
	}
}
