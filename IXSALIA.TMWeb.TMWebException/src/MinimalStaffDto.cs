using System.Collections.Generic;
using System.Linq;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException {
	/// <summary>
	/// Only the staff number and names, as exceptions report a staff member.
	/// </summary>
	public class MinimalStaffDto {
		public long StaffNumber { get; set; }

		public string Forename { get; set; }

		public string Surname { get; set; }

		/// <summary>
		/// One staff parameter per staff member, in the given order.
		/// </summary>
		public static IEnumerable<BaseErrorParameter> GenerateStaffErrorParametersFromMinimalStaffDtosForException( IEnumerable<MinimalStaffDto> staff ) {
			return staff.Select( x => new StaffErrorParameter( x.StaffNumber, x.Forename, x.Surname ) ).ToList();
		}
	}
}
