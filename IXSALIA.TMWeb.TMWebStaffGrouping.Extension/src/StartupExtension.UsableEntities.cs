namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension
{
	using System.Linq;

	using IXSALIA.Library.Utils.Common;
	using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
	using IXSALIA.TMWeb.TMWebModel.User.UserRight;
	using IXSALIA.TMWeb.TMWebUtils;

	public static partial class StartupExtension
	{
		/// <summary>
		/// Makes the staff group rights and the access to staff of staff groups usable.
		/// </summary>
		private static void UpdateUsableEntities()
		{
			UsableEntities.UsableRights.UnionWith(EnumUtils.GetValues<UserRightType>()
				.Where(right => UserRightDto.GetCategoryOfUserRightType(right) == UserRightCategory.StaffGroup));
			UsableEntities.UsableAccessToStaffResourceGrantedTypes.Add(StaffAccessRightType.StaffOfStaffGroups);
		}
	}
}
