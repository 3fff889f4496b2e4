/*
 * Works out which staff groups and which staff a user may reach from the groups granted to them
 * directly. Each granted group id is expanded through staffGroupCore to the groups below it as of
 * now, and groups repeated across these expansions are merged by id. The merged list is returned
 * either as minimal group DTOs or as the ids used to fetch the staff assigned to those groups.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.UserRight
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	using IXSALIA.TMWeb.TMWebApi.UserRight;

	using IXSALIA.TMWeb.TMWebModel.Staff;
	using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;

	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
	using IXSALIA.Library.Utils.Common;

	public class UserRightHandlerForStaffGroups : IUserRightHandlerForStaffGroups
	{
		/// <summary>
		/// The only data source here: used both to expand groups downwards and to load the assigned
		/// staff.
		/// </summary>
		private readonly IStaffGroupCore staffGroupCore;

		public UserRightHandlerForStaffGroups(IStaffGroupCore staffGroupCore) : base()
		{
			this.staffGroupCore = staffGroupCore;
		}
		
		public IEnumerable<MinimumStaffGroupDto> GetAccessableStaffGroups(IEnumerable<long> explicitlyAccessableStaffGroupIds)
		{
			CheckUtils.EnsureNotNull(explicitlyAccessableStaffGroupIds);

			// Materialized with ToList, so the returned sequence is not recomputed when it is
			// enumerated again.
			return GetExplicitlyAndImplicitlyAccessableStaffGroups(explicitlyAccessableStaffGroupIds:explicitlyAccessableStaffGroupIds)
				.Select(x => x.ToMinimumStaffGroupDto()).ToList();
		}

		public Task<IEnumerable<StaffDto>> GetAccessableStaffAsync(IEnumerable<long> explicitlyAccessableStaffGroupIds, bool? staffActivity, CancellationToken cancellationToken = default)
		{
			CheckUtils.EnsureNotNull(explicitlyAccessableStaffGroupIds);

			// Only the ids are passed on; the list is built before the staff query starts.
			IEnumerable<long> explicitlyAndImplicitlyAccessableStaffGroupsIds = GetExplicitlyAndImplicitlyAccessableStaffGroups(explicitlyAccessableStaffGroupIds)
				.Select(staffGroup => staffGroup.Id).ToList();
			
			// The assignment date is ItensoDateUtils.Now, read separately from the instant used to
			// expand the groups; staffActivity, including null, is passed through unchanged.
			return staffGroupCore.GetAssignedStaffOfStaffGroupsAsync(
				staffGroupIds: explicitlyAndImplicitlyAccessableStaffGroupsIds,
				date: ItensoDateUtils.Now,
				staffActivity: staffActivity,
				cancellationToken: cancellationToken);
		}
		
		private IEnumerable<StaffGroupDto> GetExplicitlyAndImplicitlyAccessableStaffGroups(IEnumerable<long> explicitlyAccessableStaffGroupIds)
		{
			CheckUtils.EnsureNotNull(explicitlyAccessableStaffGroupIds);

			// Read once so that every granted group is expanded for the same instant.
			var now = System.DateTime.Now;

			// Distinct by Id merges overlaps: if ids 1 and 2 are granted and both expansions
			// return group 7, group 7 appears once. An empty id list yields an empty list.
			return explicitlyAccessableStaffGroupIds.Select(staffGroupId => staffGroupCore.GetAllImplicitStaffGroupsDownwards(staffGroupId: staffGroupId, dateTime: now)).SelectMany(staffGroups => staffGroups).Distinct(x => x.Id).ToList();
		}
	}
}
