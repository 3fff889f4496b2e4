using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
namespace IXSALIA.TMWeb.TMWebUtils.Role {
	public static class DefaultRightsForRoleProvider {
		/// <summary>
		/// A special staff officer looks after the data of the staff selected for him: the staff master
		/// data, time bookings, time balances, absences and leave. Program settings, users, roles and the
		/// creation of staff stay with the administrators.
		/// </summary>
		public static IEnumerable<UserRightType> GetDefaultUserRightsOfSpecialStaffOfficer() {
			return new List<UserRightType> {
				UserRightType.SeeStaffDetailed,
				UserRightType.AdministrateExistingStaff,
				UserRightType.SeeTimeBookings,
				UserRightType.AdministrateTimeBooking,
				UserRightType.CompleteTimeBookings,
				UserRightType.SeeTableau,
				UserRightType.SeeTimeBalances,
				UserRightType.SeeAbsenceEntries,
				UserRightType.AdministrateAbsenceEntries,
				UserRightType.SeeAbsenceEvaluation,
				UserRightType.SeeAbsenceOverviews,
				UserRightType.SeeLeaveInformation,
				UserRightType.SeeHolidays
			};
		}
	}
}
