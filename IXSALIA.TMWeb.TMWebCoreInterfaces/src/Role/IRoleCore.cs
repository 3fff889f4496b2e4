/*
 * Declares role management: reading roles by user, id, name or a set of ids, checking whether a
 * role may be changed, creating, editing and deleting roles, keeping the default role for staff,
 * and assigning roles with access rights to users. Implementers are a System.IObservable of
 * batches of RoleChangedEvent.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Role
{
	public interface IRoleCore : System.IObservable<IEnumerable<RoleChangedEvent>>
	{
		Task<IList<RoleDto>> GetRolesOfUserAsync(
			long userId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IList<RoleDto>> GetRolesAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// This overload returns IEnumerable while the parameterless overload returns IList, so
		/// only the unfiltered result offers index access.
		/// </summary>
		Task<IEnumerable<RoleDto>> GetRolesAsync(
			IEnumerable<long> roleIds,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<RoleDto> GetRoleByIdAsync(
			long roleId,
			CancellationToken cancellationToken = default);

		Task<RoleDto> GetRoleByNameAsync(
			string roleName,
			CancellationToken cancellationToken = default);

		Task<bool> IsRoleChangeableAsync(
			long roleId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// The synchronous form judges a RoleDto the caller already holds, while
		/// IsRoleChangeableAsync works from a role id.
		/// </summary>
		bool IsRoleChangeable(
			RoleDto role);

		Task<IList<RoleDto>> GetChangeableRolesAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		Task<RoleDto> CreateRoleAsync(
			RoleDto role,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<RoleDto> EditRoleAsync(
			RoleDto role,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<RoleDto> DeleteRoleAsync(
			long roleId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<RoleDto> GetDefaultRoleForStaffAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// roleId is nullable here, unlike every other role id in this interface, so null is an
		/// accepted argument.
		/// </summary>
		Task<RoleDto> SetDefaultRoleForStaffAsync(
			long? roleId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> HasUserAdministratorRoleAssignedAsync(
			long userId,
			CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Takes the user id and a sequence of SetRoleAssignmentDto, and answers with the user as
		/// UserWithRolesAndStaffId.
		/// </summary>
		Task<UserWithRolesAndStaffId> AssignRolesWithAccessRightsToUserAsync(
			long userId,
			IEnumerable<SetRoleAssignmentDto> roleAssignments,
			CancellationToken cancellationToken = default);

		Task<IEnumerable<UserWithAccessRightsOfRoleAssignmentDto>> GetAssignedUsersOfRoleWithAccessRightsAsync(
			long roleId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<RoleDto> GetPredefinedAdministrativeRoleAsync(
			CancellationToken cancellationToken = default);
	}
}
