/*
 * Reads and changes roles, their rights, the staff default flag and per-user role assignments
 * through the entity context held by the base class, and maps entities to DTOs for callers. Read
 * methods go through GetFullRoleQueryable untracked, while write methods load tracked entities so
 * that SaveChangesAsync picks up their changes. Creating and editing turn requested right types
 * into stored UserRight entities with GetUserRightEntities. Assigning roles runs in a
 * read-committed transaction: it deletes the user's assignments, saves, adds new ones with access
 * rights from GenerateAccessRights, saves again and reloads the user. The administrator role is
 * found by name and created on first need.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebException.Role;
using IXSALIA.TMWeb.TMWebException.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebException.User;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class RoleDataAccessor : BaseDataAccessor, IRoleDataAccessor
    {
        /// <summary>
        /// Used only when the administrator role has to be created on demand.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<RoleDataAccessor>();

        public RoleDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Returns an empty list when the user exists but has no assignments.
        /// </summary>
        public async Task<IList<RoleDto>> GetRolesOfUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            // Untracked, because the assignments are only read to collect role ids.
            var user = await Entities.User.AsNoTracking().Include(x => x.RoleAssignments).FirstOrDefaultAsync(x => x.Id == userId, cancellationToken);
            if (user == null)
                throw new UserNotFoundException(userId);

            // A user can hold the same role in several assignments, for example with different
            // staff access rights, so ids are made distinct first; ids [3, 3, 5] become [3, 5].
            // Without this the join would return role 3 twice.
            var roleIds = user.RoleAssignments.Select(roleAssignment => roleAssignment.RoleId).Distinct().ToList();
            // The join keeps only roles whose Id is in the list and loads their rights; an id with
            // no matching role is dropped without an error.
            var roles = await GetFullRoleQueryable(asNoTracking: true).Join(roleIds, x => x.Id, roleId => roleId, (role, roleId) => role).ToListAsync(cancellationToken);
            return roles.Select(role => role.ToDto()).ToList();
        }

        public async Task<IList<RoleDto>> GetAllRolesAsync(CancellationToken cancellationToken = default)
        {
            // Every role with its rights, untracked, so the entities are only mapped and never
            // saved.
            var roles = await GetFullRoleQueryable(asNoTracking: true).ToListAsync(cancellationToken);
            return roles.Select(roleAsEntity => roleAsEntity.ToDto()).ToList();
        }


        public async Task<IEnumerable<RoleDto>> GetRolesAsync(IEnumerable<long> roleIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(roleIds);

            // Ids with no role are skipped rather than reported, unlike GetRoleByIdAsync. An empty
            // list gives an empty result, and a repeated id still yields its role once.
            var roles = await GetFullRoleQueryable(asNoTracking: true).Where(role => roleIds.Contains(role.Id)).ToListAsync(cancellationToken);
            return roles.Select(role => role.ToDto()).ToList();
        }

        public async Task<RoleDto> GetRoleByIdAsync(long roleId, CancellationToken cancellationToken = default)
        {
            // Untracked lookup; a missing id throws instead of returning null.
            Role roleAsEntity = await GetFullRoleQueryable(asNoTracking: true).FirstOrDefaultAsync(x => x.Id == roleId, cancellationToken);
            if (roleAsEntity == null)
            {
                throw new RoleNotFoundException();
            }

            return roleAsEntity.ToDto();
        }

        public async Task<RoleDto> GetRoleByNameAsync(string roleName, CancellationToken cancellationToken = default)
        {
            // Only the first match is returned; CreateRoleAsync refuses a second role with the
            // same name.
            Role roleAsEntity = await GetFullRoleQueryable(asNoTracking: true).FirstOrDefaultAsync(x => x.Name == roleName, cancellationToken);
            if (roleAsEntity == null)
            {
                throw new RoleNotFoundException();
            }

            return roleAsEntity.ToDto();
        }

        public async Task<RoleDto> CreateRoleAsync(RoleDto roleToCreate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(roleToCreate);

            // The name check comes before the entity is built, so a duplicate name fails before
            // any right lookup or insert.
            if (await Entities.Role.AnyAsync(r => r.Name == roleToCreate.Name, cancellationToken))
                throw new RoleNameAlreadyInUseException(roleToCreate.Name);

            // Rights are passed as loaded UserRight entities, so requested types with no stored
            // entity are left out of the new role.
            var roleToAdd = new Role(roleToCreate, GetUserRightEntities(roleToCreate.Rights));
            Entities.Role.Add(roleToAdd);
            await Entities.SaveChangesAsync(cancellationToken);

            // Mapped after the save, from the entity that was added.
            return roleToAdd.ToDto();
        }

        public async Task<RoleDto> EditRoleAsync(RoleDto roleDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(roleDto);

            // Loaded tracked and with its rights, so the changes ImportDto makes are written by
            // the following save.
            Role roleAsEntity = await GetFullRoleQueryable(asNoTracking: false).FirstOrDefaultAsync(r => r.Id == roleDto.Id, cancellationToken);
            if (roleAsEntity == null)
            {
                throw new RoleNotFoundException(roleDto.Id);
            }

            roleAsEntity.ImportDto(roleDto, GetUserRightEntities(roleDto.Rights));

            await Entities.SaveChangesAsync(cancellationToken);

            return roleAsEntity.ToDto();
        }

        /// <summary>
        /// Only the Id of the DTO is used; its other values play no part in the deletion.
        /// </summary>
        public Task<RoleDto> DeleteRoleAsync(RoleDto roleDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(roleDto);

            return DeleteRoleAsync(roleDto.Id, cancellationToken);
        }

        public async Task<RoleDto> DeleteRoleAsync(long roleId, CancellationToken cancellationToken = default)
        {
            // Tracked load, because Remove needs an entity attached to the context.
            Role role = await GetFullRoleQueryable(asNoTracking: false).FirstOrDefaultAsync(x => x.Id == roleId, cancellationToken);
            if (role == null)
            {
                throw new RoleNotFoundException();
            }

            Entities.Role.Remove(role);

            await Entities.SaveChangesAsync(cancellationToken);

            // Built from the removed entity as it was in memory, letting callers see what was
            // deleted.
            return role.ToDto();
        }

        public async Task<RoleDto> GetDefaultRoleForStaffAsync(CancellationToken cancellationToken = default)
        {
            // Null rather than an exception when no role carries the flag; if several did, any one
            // of them could come back, as there is no ordering.
            var defaultRole = await GetFullRoleQueryable(asNoTracking: true).FirstOrDefaultAsync(role => role.IsDefaultRoleForStaff, cancellationToken);

            return defaultRole?.ToDto();
        }

        /// <summary>
        /// Keeps at most one role flagged: every role is loaded tracked and cleared, then the
        /// matching one is set. Example: roles 1 (default), 2, 3 with roleId 3 end with only 3
        /// flagged; with roleId null none is flagged and null is returned.
        /// </summary>
        public async Task<RoleDto> SetDefaultRoleForStaffAsync(long? roleId, CancellationToken cancellationToken = default)
        {
            Role roleToSetAsDefault = null;
            var roles = await GetFullRoleQueryable(asNoTracking: false).ToListAsync(cancellationToken);
            foreach (Role role in roles)
            {
                role.IsDefaultRoleForStaff = false;
                if (roleId.HasValue && role.Id == roleId.Value)
                {
                    roleToSetAsDefault = role;
                }
            }

            if (roleId.HasValue)
            {
                // Thrown before SaveChangesAsync, so an unknown id leaves the stored default as it
                // was.
                if (roleToSetAsDefault == null)
                    throw new RoleNotFoundException(roleId.Value);

                roleToSetAsDefault.IsDefaultRoleForStaff = true;
            }

            await Entities.SaveChangesAsync(cancellationToken);

            return roleToSetAsDefault?.ToDto();
        }

        /// <summary>
        /// Can create the administrator role as a side effect, through
        /// GetPredefinedAdministrativeRoleAsync, before checking for an assignment.
        /// </summary>
        public async Task<bool> HasUserAdministratorRoleAssignedAsync(long userId, CancellationToken cancellationToken = default)
        {
            RoleDto administratorRole = await GetPredefinedAdministrativeRoleAsync(cancellationToken);

            return await Entities.RoleUserAssignments.AnyAsync(roleUserAssignmentEntity => roleUserAssignmentEntity.RoleId == administratorRole.Id && roleUserAssignmentEntity.UserId == userId, cancellationToken);
        }

        public async Task<RoleDto> GetPredefinedAdministrativeRoleAsync(CancellationToken cancellationToken = default)
        {
            // Matched only by the fixed name, not by the Predefined or IsSpecial flags.
            var administratorRole = Entities.Role.FirstOrDefault(roleEntity => roleEntity.Name == "Administrator");
            if (administratorRole == null)
            {
                logger.Info("No predefined administrative role is existing. A new one will be created.");
                // Goes through CreateRoleAsync, so the name check and right lookup apply; the role
                // gets every UserRightType value, which resolves to all stored rights that match.
                return await CreateRoleAsync(
                    new RoleDto
                    {
                        Name = "Administrator",
                        Predefined = true,
                        UsableAccessRightType = StaffAccessRightType.OwnStaff,
                        IsSpecial = true,
                        Rights = EnumUtils.GetValues<UserRightType>()
                    }, cancellationToken);
            }

            return administratorRole.ToDto();
        }

        public async Task<UserWithRolesAndStaffId> AssignRolesWithAccessRightsToUserAsync(long userId, IEnumerable<SetRoleAssignmentDto> roleAssignments, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(roleAssignments);

            // Removal, insertion and the reload all run in one read-committed transaction through
            // the wrapper, labelled with the method name.
            return await GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted)
                                .ExecuteWithTransactionAsync(async () =>
                                                             {
                                                                 // Tracked and with its assignments, so assignments
                                                                 // added to this collection are inserted on the next
                                                                 // save.
                                                                 User userToUpdate = await Entities.User
                                                                                                   .Include(userEntity => userEntity.RoleAssignments.Select(roleAssignmentEntity => roleAssignmentEntity.Role))
                                                                                                   .Include(userEntity => userEntity.RoleAssignments)
                                                                                                   .FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);

                                                                 if (userToUpdate == null)
                                                                 {
                                                                     throw new UserNotFoundException(userId);
                                                                 }

                                                                 // The old assignments are fetched by user id
                                                                 // directly and removed as a whole, so the call
                                                                 // replaces the user's assignments rather than adding
                                                                 // to them; an empty input leaves the user with none.
                                                                 var roleAssignmentEntitiesToRemove = await Entities.RoleUserAssignments.Include(roleUserAssignment => roleUserAssignment.Role).Where(roleUserAssignment => roleUserAssignment.UserId == userId).ToListAsync(cancellationToken);
                                                                 Entities.RoleUserAssignments.RemoveRange(roleAssignmentEntitiesToRemove);

                                                                 await Entities.SaveChangesAsync(cancellationToken); // otherwise an DbUpdateException will be thrown in case that you try to delete role assignments and add them in the same transaction

                                                                 // Each DTO becomes its own assignment, so a role
                                                                 // listed twice gives two rows.
                                                                 foreach (SetRoleAssignmentDto roleAssignment in roleAssignments)
                                                                 {
                                                                     // Can throw StaffGroupNotFoundException for an
                                                                     // unknown group id, leaving the exception to end the
                                                                     // transaction body before the second save.
                                                                     AccessResourceRight accessRights = GenerateAccessRights(roleAssignment.StaffAccessRight);
                                                                     userToUpdate.RoleAssignments.Add(new RoleUserAssignment()
                                                                                                      {
                                                                                                          RoleId = roleAssignment.RoleId,
                                                                                                          UserId = userId,
                                                                                                          AccessResourceRight = accessRights,
                                                                                                      });
                                                                 }

                                                                 // When the save fails, user and role existence are
                                                                 // checked; an exception from one of those checks
                                                                 // propagates in place of the original, which is
                                                                 // rethrown only if every check passes.
                                                                 try
                                                                 {
                                                                     await Entities.SaveChangesAsync(cancellationToken);
                                                                 }
                                                                 catch (Exception)
                                                                 {
                                                                     // check if user was modified in the meantime
                                                                     await TMWebUserExtensions.CheckIsUserExistingAsync(Entities, userId, cancellationToken);

                                                                     // check if role was modified in the meantime
                                                                     foreach (var roleAssignment in roleAssignments)
                                                                     {
                                                                         await TMWebRoleExtensions.CheckIsRoleExistingAsync(Entities, roleAssignment.RoleId, cancellationToken);
                                                                     }

                                                                     throw;
                                                                 }

                                                                 // Read again after saving, so the result shows the
                                                                 // stored assignments with their roles.
                                                                 return await GetUserWithRolesAndStaffIdDtoAsync(userId);
                                                             }, "AssignRolesWithAccessRightsToUserAsync");
        }

        private async Task<UserWithRolesAndStaffId> GetUserWithRolesAndStaffIdDtoAsync(long userId, CancellationToken cancellationToken = default)
        {
            // Loads the user with each assignment and its role, which ToUserWithRolesAndStaffId
            // maps.
            var user = await Entities.User
                                     .Include(userEntity => userEntity.RoleAssignments.Select(roleAssignmentEntity => roleAssignmentEntity.Role))
                                     .Include(userEntity => userEntity.RoleAssignments)
                                     .FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);

            return user.ToUserWithRolesAndStaffId();
        }

        /// <summary>
        /// Builds the access right of one assignment from the requested type; staff groups are
        /// attached only for StaffOfStaffGroups, and any ids given with other types are ignored.
        /// </summary>
        private AccessResourceRight GenerateAccessRights(StaffAccessRightDto accessRight)
        {
            CheckUtils.EnsureNotNull(accessRight);

            var accessResourceRight = new AccessResourceRight()
                                      {
                                          AccessRightType = accessRight.Type
                                      };

            if (accessRight.Type == StaffAccessRightType.StaffOfStaffGroups)
            {
                var accessForStaffOfStaffGroupsEntities = new List<TMWebEntityModel.StaffGroupManagement.StaffGroup>();

                // One query per id; ids [4, 9] give two lookups and a list of two groups, and a
                // missing 9 throws StaffGroupNotFoundException(9) before the list is attached.
                foreach (long staffGroupId in accessRight.Ids)
                {
                    var staffGroup = Entities.StaffGroup.FirstOrDefault(x => x.Id == staffGroupId);
                    if (staffGroup == null)
                        throw new StaffGroupNotFoundException(staffGroupId);

                    accessForStaffOfStaffGroupsEntities.Add(staffGroup);
                }

                accessResourceRight.AccessForStaffOfStaffGroups = accessForStaffOfStaffGroupsEntities;
            }

            return accessResourceRight;
        }

        /// <summary>
        /// Returns one entry per assignment of the role, with the user and the staff groups of its
        /// access right.
        /// </summary>
        public async Task<IEnumerable<UserWithAccessRightsOfRoleAssignmentDto>> GetAssignedUsersOfRoleWithAccessRightsAsync(long roleId, CancellationToken cancellationToken = default)
        {
            var roleUserAssignments = await Entities.RoleUserAssignments.AsNoTracking()
                                                    .Where(ra => ra.RoleId == roleId)
                                                    .Include(ra => ra.User)
                                                    .Include(ra => ra.AccessResourceRight.AccessForStaffOfStaffGroups)
                                                    .ToListAsync(cancellationToken);

            // An empty result alone cannot tell a role without users from a role that does not
            // exist, so existence is checked only in that case and saves a query otherwise.
            if (roleUserAssignments.Empty())
            {
                await TMWebRoleExtensions.CheckIsRoleExistingAsync(Entities, roleId, cancellationToken);
            }

            return roleUserAssignments.Select(roleUserAssignment => roleUserAssignment.ToUserWithAccessRightsOfRoleAssignmentDto()).ToList();
        }

        /// <summary>
        /// Central query for roles with their rights loaded; write paths pass false so the returned
        /// entities stay tracked and their changes are saved.
        /// </summary>
        private IQueryable<Role> GetFullRoleQueryable(bool asNoTracking)
        {
            var roleQueryable = Entities.Role.Include(r => r.Rights);
            if (asNoTracking)
            {
                roleQueryable = roleQueryable.AsNoTracking();
            }

            return roleQueryable;
        }

        private IEnumerable<UserRight> GetUserRightEntities(IEnumerable<UserRightType> userRightTypes)
        {
            // Reads the whole UserRights table and filters it in memory by type. Repeated types
            // still give each entity once, types with no stored entity are dropped, and an empty
            // input gives an empty list.
            return Entities.UserRights.ToList().Where(x => userRightTypes.Contains(x.UserRightType)).ToList();
        }
    }
}
