using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Utils {
	/// <summary>
	/// Two access-right sets count as equal when All, Self, Group and the staff group ids in order
	/// match; a null id list counts as empty.
	/// </summary>
	public class AccessRightsEqualityComparer : EqualityComparer<AccessableResourcesBindingModel> {
		public override bool Equals(AccessableResourcesBindingModel first, AccessableResourcesBindingModel second) {
			CheckUtils.EnsureNotNull(first, second);
			return first.All.Equals(second.All) && first.Self.Equals(second.Self) && first.Group.Equals(second.Group)
				&& (first.StaffGroupIds ?? Enumerable.Empty<long>()).SequenceEqual(second.StaffGroupIds ?? Enumerable.Empty<long>());
		}
		/// <summary>
		/// Combines All, Self, Group and each staff group id in order, so the same ids in another
		/// order give a different hash. A null id list adds nothing.
		/// </summary>
		public override int GetHashCode(AccessableResourcesBindingModel accessRights) {
			CheckUtils.EnsureNotNull(accessRights);
			int result = 13;

			result = result * 23 + accessRights.All.GetHashCode();
			result = result * 23 + accessRights.Self.GetHashCode();
			result = result * 23 + accessRights.Group.GetHashCode();

			if (accessRights.StaffGroupIds != null) {
				foreach (long staffGroupId in accessRights.StaffGroupIds!) {
					result = result * 23 + staffGroupId.GetHashCode();
				}
			}

			return result;
		}
	}
}
