/*
 * Manages roles on top of a role data accessor. Some reads pass straight through; others first
 * strip rights that are not in UsableEntities.UsableRights. Create, edit and delete validate the
 * role, call the accessor and then tell subscribed observers of the change. Edit and delete reload
 * the stored role by id and refuse predefined roles. Assigning roles to a user loads the
 * referenced roles, validates every assignment against them and writes, all inside one
 * ReadCommitted transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Role;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.Role;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCore.Role
{
    public class RoleCore : TransactionCore, IRoleCore, IObservable<IEnumerable<RoleChangedEvent>>
    {
        /// <summary>
        /// Observers notified after each create, edit or delete that the accessor completes; filled
        /// only through the explicit Subscribe.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<RoleChangedEvent>>> observers =
            new List<IObserver<IEnumerable<RoleChangedEvent>>>();

        private readonly IRoleDataAccessor roleDataAccessor;

        public RoleCore(IRoleDataAccessor roleDataAccessor)
        {
            this.roleDataAccessor = roleDataAccessor;
        }

        public async Task<IList<RoleDto>> GetRolesOfUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            var roles = await roleDataAccessor.GetRolesOfUserAsync(userId, cancellationToken);
            // Each role's Rights is replaced by a new list holding only currently usable rights.
            // For example, Rights {A, B, C} with only A and C usable becomes {A, C}.
            FilterRolesRegardingCurrentlyPossibleUserRights(roles);
            return roles;
        }

        public async Task<IList<RoleDto>> GetRolesAsync(CancellationToken cancellationToken = default)
        {
            var roles = await roleDataAccessor.GetAllRolesAsync(cancellationToken);
            // ToArray selects the params overload; the array holds the same RoleDto instances as
            // roles, so the trimmed Rights show up in the returned list.
            FilterRolesRegardingCurrentlyPossibleUserRights(roles.ToArray());
            return roles;
        }

        public Task<IEnumerable<RoleDto>> GetRolesAsync(IEnumerable<long> roleIds,
            CancellationToken cancellationToken = default)
        {
            // Rights come back as stored, without the usable-rights filter; assignment validation
            // only needs ids and access right types from these.
            return roleDataAccessor.GetRolesAsync(roleIds, cancellationToken);
        }

        public async Task<RoleDto> GetRoleByIdAsync(long roleId, CancellationToken cancellationToken = default)
        {
            var roleDto = await roleDataAccessor.GetRoleByIdAsync(roleId, cancellationToken);
            FilterRoleRegardingUserRights(roleDto);
            return roleDto;
        }

        public Task<RoleDto> GetRoleByNameAsync(string roleName, CancellationToken cancellationToken = default)
        {
            // Also unfiltered, unlike lookups by id.
            return roleDataAccessor.GetRoleByNameAsync(roleName, cancellationToken);
        }

        public async Task<bool> IsRoleChangeableAsync(long roleId,
            CancellationToken cancellationToken = default)
        {
            // Goes through GetRoleByIdAsync, so the role is loaded fresh by id and filtered before
            // its Predefined flag is read.
            var role = await GetRoleByIdAsync(roleId, cancellationToken);
            return IsRoleChangeable(role);
        }

        public bool IsRoleChangeable(RoleDto role)
        {
            CheckUtils.EnsureNotNull(role);
            // Only the Predefined flag decides; every role not marked predefined counts as
            // changeable.
            return !role.Predefined;
        }

        public async Task<IList<RoleDto>> GetChangeableRolesAsync(
            CancellationToken cancellationToken = default)
        {
            var roles = await GetRolesAsync(cancellationToken);
            // The roles are already filtered, so the changeable ones carry only usable rights.
            return roles.Where(IsRoleChangeable).ToList();
        }

        public async Task<RoleDto> CreateRoleAsync(RoleDto role, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(role);

            // An access right type that is not currently usable is rejected before anything is
            // stored.
            UsableEntities.CheckIsAccessToStaffResourceGrantedTypeUsable(role.UsableAccessRightType);

            var createdRole = await roleDataAccessor.CreateRoleAsync(role, cancellationToken);

            // Observers receive the role the accessor returned; if creation throws, no one is
            // informed.
            InformObservers(ChangedEventType.Added, createdRole);
            return createdRole;
        }

        public async Task<RoleDto> EditRoleAsync(RoleDto role, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(role);

            // The changeable check runs first against the stored role, so a predefined role is
            // rejected before any further lookup.
            await CheckIsRoleChangeableAsync(role.Id, cancellationToken);
            UsableEntities.CheckIsAccessToStaffResourceGrantedTypeUsable(role.UsableAccessRightType);
            // Runs only after the predefined check has passed, so it never looks at predefined
            // roles.
            await CheckIsRoleRestrictableToOwnStaffIfRoleIsDefaultRoleForStaffAsync(role, cancellationToken);

            var editedRole = await roleDataAccessor.EditRoleAsync(role, cancellationToken);

            InformObservers(ChangedEventType.Edited, editedRole);
            return editedRole;
        }


        public async Task<RoleDto> DeleteRoleAsync(long roleId, CancellationToken cancellationToken = default)
        {
            // A predefined role is refused before the accessor is called; observers then receive
            // the role the accessor returns.
            await CheckIsRoleChangeableAsync(roleId, cancellationToken);

            var role = await roleDataAccessor.DeleteRoleAsync(roleId, cancellationToken);

            InformObservers(ChangedEventType.Deleted, role);
            return role;
        }


        public Task<RoleDto> GetDefaultRoleForStaffAsync(CancellationToken cancellationToken = default)
        {
            return roleDataAccessor.GetDefaultRoleForStaffAsync(cancellationToken);
        }

        public Task<RoleDto> SetDefaultRoleForStaffAsync(long? roleId, CancellationToken cancellationToken = default)
        {
            // A null roleId is handed to the accessor unchanged.
            return roleDataAccessor.SetDefaultRoleForStaffAsync(roleId, cancellationToken);
        }

        public Task<bool> HasUserAdministratorRoleAssignedAsync(long userId, CancellationToken cancellationToken = default)
        {
            return roleDataAccessor.HasUserAdministratorRoleAssignedAsync(userId, cancellationToken);
        }

        private void CheckIsRoleChangeable(RoleDto role)
        {
            CheckUtils.EnsureNotNull(role);

            if (!IsRoleChangeable(role))
                throw new RoleIsNotChangeableException();
        }

        private async Task CheckIsRoleChangeableAsync(long roleId, CancellationToken cancellationToken = default)
        {
            var role = await GetRoleByIdAsync(roleId, cancellationToken);

            CheckIsRoleChangeable(role);
        }

        private async Task CheckIsRoleRestrictableToOwnStaffIfRoleIsDefaultRoleForStaffAsync(RoleDto role, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(role);

            var defaultRoleForStaff = await GetDefaultRoleForStaffAsync(cancellationToken);
            // Only the current default staff role gets this check; any other role, or having no
            // default role at all, passes.
            if (defaultRoleForStaff == null || role.Id != defaultRoleForStaff.Id)
                return;

            // The test is whether OwnStaff is usable at all, not what the edited role's own
            // UsableAccessRightType is.
            if (!UsableEntities.IsAccessToStaffResourceGrantedTypeUsable(StaffAccessRightType.OwnStaff))
                throw new DefaultRoleForStaffMustBeRestrictableToOwnStaffException();
        }

        public async Task<UserWithRolesAndStaffId> AssignRolesWithAccessRightsToUserAsync(long userId,
            IEnumerable<SetRoleAssignmentDto> roleAssignments,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(roleAssignments);
            // The role lookup, the validation and the write share one ReadCommitted transaction,
            // so the roles checked are read in the same transaction that stores the assignments.
            return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(
                async () =>
                    {
                            // Duplicate role ids are passed on as they are; the lookup decides how
                            // they are returned.
                            var roleIds = roleAssignments.Select(x => x.RoleId).ToList();
                            var roles = await GetRolesAsync(roleIds, cancellationToken);
                    
                            VerifyRoleAssignmentsToSet(roleAssignments, roles); 
                    
                            // Reached only when every assignment passed validation; the accessor's
                            // result is returned as is.
                            return await roleDataAccessor.AssignRolesWithAccessRightsToUserAsync(userId, roleAssignments,
                                cancellationToken);
                        }
                );
        }

        private void VerifyRoleAssignmentsToSet(IEnumerable<SetRoleAssignmentDto> roleAssignments,
            IEnumerable<RoleDto> roles)
        {
            CheckUtils.EnsureNotNull(roleAssignments, roles);
            
            // An empty assignment set skips every check, and the accessor is still called with it.
            if (roleAssignments.Empty())
                return;
            
            // Must come before the next check, which reads StaffAccessRight.Type on every
            // assignment.
            if (roleAssignments.Any(roleAssignment => roleAssignment.StaffAccessRight == null))
                throw new
                    AccessRightsOfRoleAssignmentMayNotBeEmptyException
                    ();
            
            // Each distinct access right type across all assignments must be among the currently
            // usable types.
            if (roleAssignments.Select(roleAssignment => roleAssignment.StaffAccessRight.Type).Distinct().ToList()
                .Any(x => UsableEntities.UsableAccessToStaffResourceGrantedTypes.Contains(x)==false))
                throw new AccessToStaffResourceGrantedTypeIsNotUsableException();
            
            foreach (var roleAssignmentsPerRoleGroup in roleAssignments.GroupBy(roleAssignment => roleAssignment.RoleId))
            {
                var roleId = roleAssignmentsPerRoleGroup.Key;
                // Single throws InvalidOperationException if the lookup did not return exactly one
                // role with this id, for example for an unknown id.
                var role = roles.Single(x => x.Id == roleId);

                // Every assignment of a role must use that role's access right type. For example,
                // role 5 with type OwnStaff and assignments (5, OwnStaff) and (5,
                // StaffOfStaffGroups) fails on the second.
                if (!roleAssignmentsPerRoleGroup.All(roleAssignment =>
                        roleAssignment.StaffAccessRight.Type == role.UsableAccessRightType))
                    throw new UsableAccessResourceRightTypesOfRoleAreConflictingWithRoleUserAssignmentsException();
            }
        }

        public Task<IEnumerable<UserWithAccessRightsOfRoleAssignmentDto>> GetAssignedUsersOfRoleWithAccessRightsAsync(
            long roleId,
            CancellationToken cancellationToken = default)
        {
            return roleDataAccessor.GetAssignedUsersOfRoleWithAccessRightsAsync(roleId, cancellationToken);
        }

        IDisposable IObservable<IEnumerable<RoleChangedEvent>>.Subscribe(
            IObserver<IEnumerable<RoleChangedEvent>> observer)
        {
            // Subscribing the same observer twice keeps one entry, but each call still returns a
            // new Unsubscriber over the shared list.
            if (!observers.Contains(observer))
                observers.Add(observer);
            return new Unsubscriber<IEnumerable<RoleChangedEvent>>(observers, observer);
        }

        private void InformObservers(ChangedEventType changedEvent, RoleDto role)
        {
            CheckUtils.EnsureNotNull(role);
            // One change becomes a one-element sequence, and that same instance is passed to every
            // observer.
            var events = new RoleChangedEvent(changedEvent, role).ToEnumerable();
            // Observers are called one after another in subscription order, on the thread that
            // made the change.
            foreach (var observer in observers)
                observer.OnNext(events);
        }

        private static void FilterRolesRegardingCurrentlyPossibleUserRights(IEnumerable<RoleDto> roles)
        {
            CheckUtils.EnsureNotNull(roles);
            // ReSharper disable once PossibleMultipleEnumeration
            foreach (var role in roles)
                role.Rights = role.Rights.Where(r => UsableEntities.UsableRights.Contains(r)).ToList();
        }

        private static void FilterRoleRegardingUserRights(RoleDto role)
        {
            // A single role binds to the params overload.
            FilterRolesRegardingCurrentlyPossibleUserRights(role);
        }

        /// <summary>
        /// Unlike the IEnumerable overload, this one does not check its argument for null before
        /// looping.
        /// </summary>
        private static void FilterRolesRegardingCurrentlyPossibleUserRights(params RoleDto[] roles)
        {
            foreach (var role in roles)
                role.Rights = role.Rights.Where(r => UsableEntities.UsableRights.Contains(r)).ToList();
        }

        public Task<RoleDto> GetPredefinedAdministrativeRoleAsync(CancellationToken cancellationToken = default)
        {
            return roleDataAccessor.GetPredefinedAdministrativeRoleAsync(cancellationToken);
        }
    }
}
