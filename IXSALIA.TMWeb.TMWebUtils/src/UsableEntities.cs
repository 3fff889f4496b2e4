using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebException.Role;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
namespace IXSALIA.TMWeb.TMWebUtils {
	/// <summary>
	/// What this installation offers: the user rights and staff access right types that can be used.
	/// Without any distribution module these are the ones of the base program; the startup of an
	/// activated module adds its own (e.g. the staff group rights and access to staff of staff groups).
	/// </summary>
	public static class UsableEntities {
		/// <summary>
		/// The categories whose rights only distribution modules bring.
		/// </summary>
		private static readonly UserRightCategory[] categoriesOfDistributionModules = {
			UserRightCategory.StaffGroup, UserRightCategory.PayrollExport, UserRightCategory.Workflows, UserRightCategory.ShiftWork
		};

		/// <summary>
		/// The rights of the evaluation module outside the categories above.
		/// </summary>
		private static readonly UserRightType[] rightsOfEvaluationDistributionModule = {
			UserRightType.SeeWorkingDayList, UserRightType.ExportStaffData, UserRightType.PerformEvaluationExport
		};

		public static ISet<UserRightType> UsableRights { get; } = new HashSet<UserRightType>(
			EnumUtils.GetValues<UserRightType>()
			         .Where(right => !categoriesOfDistributionModules.Contains(UserRightDto.GetCategoryOfUserRightType(right)))
			         .Except(rightsOfEvaluationDistributionModule));

		public static ISet<StaffAccessRightType> UsableAccessToStaffResourceGrantedTypes { get; } = new HashSet<StaffAccessRightType> {
			StaffAccessRightType.AllStaff, StaffAccessRightType.OwnStaff
		};

		public static bool IsAccessToStaffResourceGrantedTypeUsable(StaffAccessRightType staffAccessRightType) {
			return UsableAccessToStaffResourceGrantedTypes.Contains(staffAccessRightType);
		}

		public static void CheckIsAccessToStaffResourceGrantedTypeUsable(StaffAccessRightType staffAccessRightType) {
			if (!IsAccessToStaffResourceGrantedTypeUsable(staffAccessRightType)) {
				throw new AccessToStaffResourceGrantedTypeIsNotUsableException();
			}
		}

		/// <summary>
		/// The booking type configuration of a new installation: every booking type is allowed except
		/// those of the optional sources (open reporting, trouble and valid-change bookings of Plus6 terminals),
		/// which an administrator switches on.
		/// </summary>
		public static IDictionary<BookingType, bool> GetDefaultAllowedBookingTypes() {
			BookingType[] bookingTypesOfOptionalSources = {
				BookingType.OpenReporting, BookingType.ObjectOpenReporting, BookingType.TroublePlus6, BookingType.ValidChangePlus6
			};
			return EnumUtils.GetValues<BookingType>().ToDictionary(bookingType => bookingType, bookingType => !bookingTypesOfOptionalSources.Contains(bookingType));
		}
	}
}
