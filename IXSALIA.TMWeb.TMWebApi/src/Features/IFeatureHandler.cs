using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;

namespace IXSALIA.TMWeb.TMWebApi.Features
{
	/// <summary>
	/// Tells which features a user may use and on which staff, staff groups and other resources.
	/// </summary>
	public interface IFeatureHandler
	{
		/// <summary>
		/// Whether the user may use the feature at all and, when <paramref name="staffId"/> is given, on that staff.
		/// </summary>
		Task<bool> CanUserUseFeatureAsync(long userId, FeatureTypeWebApi feature, long? staffId = null, CancellationToken cancellationToken = default);

		/// <summary>
		/// Whether the user may use the feature on the resource of the given type and id.
		/// </summary>
		Task<bool> CanUserAccessResourceAsync(long userId, FeatureTypeWebApi feature, ResourceType resourceType, long resourceId, CancellationToken cancellationToken = default);

		/// <summary>
		/// The features the user may use, each with the resources it may be used on.
		/// </summary>
		Task<IEnumerable<MinimumFeatureBindingModel>> GetFeaturesOfUserAsync(long userId, CancellationToken cancellationToken = default);

		Task<IEnumerable<long>> GetIdsOfUserWhoCanUseFeatureAsync(FeatureTypeWebApi feature, CancellationToken cancellationToken = default);

		Task<IEnumerable<MinimumStaffGroupDto>> GetAccessableStaffGroupsForFeatureAsync(long userId, FeatureTypeWebApi feature, CancellationToken cancellationToken = default);

		Task<IEnumerable<StaffDto>> GetAccessableStaffForFeatureAsync(long userId, FeatureTypeWebApi feature, bool limitToAtLeastReadOnlyPermissionGroup, CancellationToken cancellationToken = default);
	}
}
