/*
 * Carries the minimal identifying data of a staff group: id, name, type id and number.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup
{
	public class MinimumStaffGroupDto
	{
		public MinimumStaffGroupDto()
		{
		}

		public long StaffGroupId { get; set; }
		public string Name { get; set; }
		public long TypeId { get; set; }
		public long Number { get; set; }
	}
}
