namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	/// <summary>
	/// Represents a staff with an email.
	/// </summary>
	public class StaffWithEmailDto
	{
		/// <summary>
		/// A flat view of staff that carries the email address.
		/// </summary>
		public StaffWithEmailDto()
		{
		}

		public long Id { get; set; }
		public string Forename { get; set; }
		public string Surname { get; set; }
		public long StaffNumber { get; set; }
		public long? IdentificationToken { get; set; }
		public string Email { get; set; }
	}
}
