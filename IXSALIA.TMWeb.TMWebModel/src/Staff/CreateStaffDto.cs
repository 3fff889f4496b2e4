using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	/// <summary>
	/// Represents minimal data set for new staff.
	/// </summary>
	public class CreateStaffDto
	{
		/// <summary>
		/// Initializes new instance of <see cref="CreateStaffDto"/>.
		/// </summary>
		public CreateStaffDto()
		{
		}

		/// <summary>
		/// Gets or sets first name.
		/// </summary>
		public string Forename { get; set; }

		/// <summary>
		/// Gets or sets last name.
		/// </summary>
		public string Surname { get; set; }

		/// <summary>
		/// Gets or sets staff number
		/// </summary>
		public long StaffNumber { get; set; }

		/// <summary>
		/// Typed as GenderType, though the property is named for the salutation.
		/// </summary>
		public GenderType Salutation { get; set; }

		public string Title { get; set; }
	}
}
