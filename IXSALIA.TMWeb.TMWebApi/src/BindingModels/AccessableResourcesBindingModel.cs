/*
 * Builds the access summary for a feature from a user's staff access rights: one flag for each
 * right type present, plus the staff group ids gathered from every right of the staff-group type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The staff a feature may be used on: all staff, the user's own staff, and the staff of the listed staff groups.
	/// </summary>
	[DataContract]
	public class AccessableResourcesBindingModel
	{
		public AccessableResourcesBindingModel()
		{
		}

		public AccessableResourcesBindingModel(IEnumerable<StaffAccessRightDto> accessRights)
		{
			All = accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.AllStaff);
			Self = accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.OwnStaff);
			Group = accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.StaffOfStaffGroups);
			// The ids of several StaffOfStaffGroups rights are merged and duplicates dropped; e.g.
			// rights with ids [1, 2] and [2, 5] give [1, 2, 5]. The list is empty when there is no
			// such right.
			StaffGroupIds = accessRights
				.Where(accessRight => accessRight.Type == StaffAccessRightType.StaffOfStaffGroups)
				.SelectMany(accessRight => accessRight.Ids)
				.Distinct()
				.ToList();
		}

		[DataMember(Name = nameof(All))]
		public bool All { get; set; }

		[DataMember(Name = nameof(Self))]
		public bool Self { get; set; }

		[DataMember(Name = nameof(Group))]
		public bool Group { get; set; }

		[DataMember(Name = nameof(StaffGroupIds))]
		public IEnumerable<long> StaffGroupIds { get; set; }

		/// <summary>
		/// Only the three flags count here; StaffGroupIds is not looked at.
		/// </summary>
		public bool IsAnyResourceRightAvailable => All || Self || Group;
	}
}
