/*
 * Identifies a staff member in an error by number, first name and last name, all set once by the
 * constructor and readable afterwards.
 */
namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class StaffErrorParameter : BaseErrorParameter {
		public long StaffNumber { get; private set; }
		public string FirstName { get; private set; }
		public string LastName { get; private set; }

		public StaffErrorParameter( long staffNumber, string firstName, string lastName ) : base( ErrorParameterType.Staff ) {
			FirstName = firstName;
			StaffNumber = staffNumber;
			LastName = lastName;
		}
	}
}
