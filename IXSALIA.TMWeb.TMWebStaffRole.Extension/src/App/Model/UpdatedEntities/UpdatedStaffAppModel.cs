/*
 * Copies the staff values the app needs, namely id, number, names and active state, from a staff
 * dto into read-only properties.
 */
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	public class UpdatedStaffAppModel
	{
		public UpdatedStaffAppModel(StaffDto staff)
		{
			Id = staff.Id;
			StaffNumber = staff.StaffNumber;
			Forename = staff.Forename;
			Surname = staff.Surname;
			IsActive = staff.IsActive;
		}

		public long Id { get; }
		public long StaffNumber { get; }
		public string Forename { get; }
		public string Surname { get; }
		public bool IsActive { get; }
	}
}
