/*
 * Adds to the shared set of usable rights the UserRightType values whose category is shift work.
 * UnionWith leaves rights already in the set unchanged.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension
{
	using System.Linq;

	using IXSALIA.Library.Utils.Common;
	using IXSALIA.TMWeb.TMWebModel.User.UserRight;
	using IXSALIA.TMWeb.TMWebUtils;

	public static partial class StartupExtension
	{
		/// <summary>
		/// Makes the shift work rights usable.
		/// </summary>
		private static void UpdateUsableEntities()
		{
			UsableEntities.UsableRights.UnionWith(EnumUtils.GetValues<UserRightType>()
				.Where(right => UserRightDto.GetCategoryOfUserRightType(right) == UserRightCategory.ShiftWork));
		}
	}
}
