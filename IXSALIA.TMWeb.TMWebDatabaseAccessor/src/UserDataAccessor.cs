/*
 * Reads, creates, edits and deletes user records through an Entity Framework 6 context shared with
 * the base accessor, and maps entities to DTOs via extension methods such as ToDetailedUserDto.
 * Most reads go through private queryable builders that add Include paths and optionally
 * AsNoTracking, and their lookup helpers throw UserNotFoundException when no row matches. Writes
 * load a tracked entity, change it, and commit it with a single SaveChangesAsync on the same
 * context. Deleting a user first clears references from staff and system diagnosis rows and
 * removes the user's table information configurations, then removes the user in the same save.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Booking;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData;
using IXSALIA.TMWeb.TMWebEntityModel.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebEntityModel.UserDocumentManagement;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Authentification;
using IXSALIA.TMWeb.TMWebModel.User.License;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Every query and save here runs on the Entities context passed through the constructor to the
    /// base class, so entities loaded with tracking by one method stay attached to that context for
    /// later saves.
    /// </summary>
    public class UserDataAccessor : BaseDataAccessor, IUserDataAccessor
    {
        /// <summary>
        /// Used only by GetPredefinedAdministrativeUserAsync to warn when the number of predefined
        /// users is not exactly one.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<UserDataAccessor>();

        public UserDataAccessor(TMWebEntities entities) : base(entities) { }

        /// <summary>
        /// Add given user to the database.
        /// Add an unused identification token as needed.
        /// </summary>
        public async Task<DetailedUserDto> CreateUserAsync(DetailedUserDto userDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(userDto);

            // User name already exists?
            if (await Entities.User.CountAsync(u => u.UserName.Equals(userDto.UserName), cancellationToken) > 0)
                throw new UserNameAlreadyTakenException();

            // The entity is filled from the DTO property by property, and Id is copied from the
            // DTO as is. Claims and logins are built with a back reference to userEntity, so
            // adding the user also adds them, and all of them are inserted by the one save below.
            User userEntity = new User
            {
                PasswordHash = userDto.PasswordHash,
                SecurityStamp = userDto.SecurityStamp,
                UserName = userDto.UserName,
                AccessFailedCount = userDto.AccessFailedCount,
            };
            // Add claims
            userEntity.Claims = userDto.Claims.Select(c => new IXSALIA.TMWeb.TMWebEntityModel.Claim
            {
                Id = c.Id,
                ClaimType = c.ClaimType,
                ClaimValue = c.ClaimValue,
                User = userEntity,
            }).ToList();
            userEntity.Email = userDto.Email;
            userEntity.EmailConfirmed = userDto.EmailConfirmed;
            userEntity.Id = userDto.Id;
            userEntity.LockoutEnabled = userDto.LockoutEnabled;
            userEntity.LockoutEndDateUtc = userDto.LockoutEndDateUtc;
            // Add logins
            userEntity.Logins = userDto.Logins.Select(l => new Login
            {
                User = userEntity,
                LoginProvider = l.LoginProvider,
                ProviderKey = l.ProviderKey,
            }).ToList();
            userEntity.PasswordHash = userDto.PasswordHash;
            userEntity.PhoneNumber = userDto.PhoneNumber;
            userEntity.PhoneNumberConfirmed = userDto.PhoneNumberConfirmed;
            userEntity.SecurityStamp = userDto.SecurityStamp;
            userEntity.TwoFactorEnabled = userDto.TwoFactorEnabled;
            userEntity.UserName = userDto.UserName;
            userEntity.IsPredefined = userDto.IsPredefined;
            userEntity.IsLdapUser = userDto.IsLdapUser;

            // The staff with the given StaffId is linked when it exists; an unknown StaffId links
            // no staff record here.
            if (userEntity.Staff == null || userEntity.Staff.Id != userDto.StaffId)
            {
                // Staff not loaded
                Staff staffEntity = await Entities.Staff.FirstOrDefaultAsync(s => s.Id == userDto.StaffId, cancellationToken);
                // A StaffId that matches no row makes FirstOrDefaultAsync return null, and the
                // user is then stored with no staff link and no error.
                if (staffEntity != null)
                    userEntity.Staff = staffEntity;
            }

            // The DTO is mapped only after the save, so it reflects the entity as it was
            // persisted, including its claims and logins.
            Entities.User.Add(userEntity);
            await Entities.SaveChangesAsync(cancellationToken);

            return userEntity.ToDetailedUserDto();
        }

        /// <summary>
        /// Get ids of all existing users from the database as list. Attention: Deleted users are not included!
        /// </summary>
        public async Task<IEnumerable<long>> GetIdsOfUsersAsync(CancellationToken cancellationToken = default)
        {
            // Only the Id column is projected, so no user entities are materialized or tracked.
            return await Entities.User.Select(x => x.Id).ToListAsync(cancellationToken);
        }
        /// <summary>
        /// Get all existing users from the database as list. Attention: Deleted users are not included!
        /// </summary>
        public async Task<IList<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(CancellationToken cancellationToken = default)
        {
            // The projection runs as one SQL query. LINQ to Entities does not throw on a missing
            // Staff, MasterData or ContactDetails; it yields null, so StaffEmail is null for users
            // without that chain.
            var usersWithEmail = 
                await Entities.User
                              .Select(user => new 
                              { 
                                    User = user, 
                                    Staff = user.Staff, 
                                    StaffEmail = user.Staff.MasterData.ContactDetails.Email 
                              })
                              .ToListAsync(cancellationToken);

            // Mapping runs in memory on the materialized rows. A user without staff gets Staff =
            // null, and missing license settings give false for both license flags.
            return usersWithEmail.Select(tuple => new UserWithEmailAndStaffDto
            {
                Id = tuple.User.Id,
                UserName = tuple.User.UserName,
                Email = tuple.User.Email,
                EmailAddressSourceType = tuple.User.EmailAddressSourceType,
                IsPredefined = tuple.User.IsPredefined,
                IsLdapUser = tuple.User.IsLdapUser,
                Staff = tuple.Staff == null ? null : new StaffWithEmailDto()
                {
                    Id = tuple.Staff.Id,
                    Forename = tuple.Staff.Forename,
                    Surname = tuple.Staff.Surname,
                    IdentificationToken = tuple.Staff.IdentificationToken,
                    StaffNumber = tuple.Staff.StaffNumber,
                    Email = tuple.StaffEmail,
                },
                IsAllowedToUseApp = tuple.User?.LicenseSettings?.IsAllowedToUseApp ?? false,
                IsAllowedToUseWorkflow = tuple.User?.LicenseSettings?.IsAllowedToUseWorkflow ?? false,
            }).ToList();
        }

        /// <summary>
        /// userIds.Contains becomes an IN filter in SQL, so an empty id list returns an empty
        /// result. Ids with no matching user are skipped silently instead of throwing.
        /// </summary>
        public async Task<IEnumerable<UserWithEmailAndStaffDto>> GetUsersWithEmailAndStaffAsync(IEnumerable<long> userIds, CancellationToken cancellationToken = default)
        {
            // The query is materialized with ToListAsync before the Select, because the
            // ToUserWithEmailAndStaffDto extension cannot be translated to SQL. Staff and
            // MasterData are included so that they are already loaded when the mapping runs.
            return (await Entities.User
                            .Include(user => user.Staff)
                            .Include(user => user.Staff.MasterData)
                            .Where(x => userIds.Contains(x.Id))
                            .ToListAsync(cancellationToken))
                            .Select(user => user.ToUserWithEmailAndStaffDto())
                            .ToList();
        }

        /// <summary>
        /// Returns only users with IsLdapUser set. The query uses no AsNoTracking, so the loaded
        /// entities stay tracked by the context.
        /// </summary>
        public async Task<IEnumerable<UserDto>> GetLdapUsersAsync(CancellationToken cancellationToken = default)
        {
            return (await Entities.User.Where(u => u.IsLdapUser).ToListAsync(cancellationToken))
                                       .Select(user => user.ToUserDto())
                                       .ToList();
        }

        /// <summary>
        /// This overload and the two that follow share the same untracked include set (staff, staff
        /// master data, role assignments with rights and staff group access). They differ only in
        /// the match: id, user name or e-mail. All three throw UserNotFoundException without an id
        /// when nothing matches.
        /// </summary>
        public async Task<DetailedUserDto> GetDetailedUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserQueryable(asNoTracking: true,
                                                     includeStaff: true,
                                                     includeStaffMasterData: true,
                                                     includeRoleAssignments: true)
                                                .FirstOrDefaultAsync(user => user.Id == userId, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException();

            return userEntity.ToDetailedUserDto();
        }

        public async Task<DetailedUserDto> GetDetailedUserAsync(string userName, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserQueryable(asNoTracking: true,
                                                     includeStaff: true,
                                                     includeStaffMasterData: true,
                                                     includeRoleAssignments: true)
                                                .FirstOrDefaultAsync(user => user.UserName == userName, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException();

            return userEntity.ToDetailedUserDto();
        }

        /// <summary>
        /// If several users share the same e-mail, FirstOrDefaultAsync returns one of them, and
        /// which one is not defined because the query has no ordering.
        /// </summary>
        public async Task<DetailedUserDto> GetUserByEmailAsync(string email, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserQueryable(asNoTracking: true, 
                                                     includeStaff: true, 
                                                     includeStaffMasterData: true,
                                                     includeRoleAssignments: true)
                                                .FirstOrDefaultAsync(user => user.Email == email, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException();

            return userEntity.ToDetailedUserDto();
        }

        /// <summary>
        /// Loads staff and staff master data but no role assignments. The not-found exception here
        /// carries the requested userId.
        /// </summary>
        public async Task<UserWithEmailAndStaffDto> GetUserWithEmailAsync(long userId, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserWithEmailQueryable(asNoTracking: true)
                                                             .FirstOrDefaultAsync(userEntity => userEntity.Id == userId, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException(userId);

            return userEntity.ToUserWithEmailAndStaffDto();
        }

        /// <summary>
        /// Lookup by id through the authorization query: logins, claims and role assignments,
        /// without staff.
        /// </summary>
        public async Task<UserWithLoginInfoDto> GetUserWithLoginInfoAsync(long userId, CancellationToken cancellationToken = default)
        {
            return (await GetUserWithAuthorizationEntityByIdAsync(userId, asNoTracking: true, cancellationToken)).ToUserWithLoginInfoDto();
        }

        /// <summary>
        /// Lookup by name through the same authorization query, with Staff also included by
        /// GetUserEntityByUserNameAsync.
        /// </summary>
        public async Task<UserWithLoginInfoDto> GetUserWithLoginInfoAsync(string userName, CancellationToken cancellationToken = default)
        {
            return (await GetUserEntityByUserNameAsync(userName, asNoTracking: true, cancellationToken)).ToUserWithLoginInfoDto();
        }

        /// <summary>
        /// Get a user from the database without loading any references.
        /// </summary>
        public async Task<UserDto> GetBasicUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserEntityWithoutLoadingReferencesByIdAsync(userId, asNoTracking: true, cancellationToken);
            return userEntity.ToUserDto();
        }

        public async Task<UserWithStaffDto> GetBasicUserWithStaffAsync(long userId, CancellationToken cancellationToken = default)
        {
            // Staff and master data are loaded, but role assignments are not, because
            // ToUserWithStaffDto is given only the staff side.
            User userEntity = await GetUserEntityAsync(userId, asNoTracking: true, includeStaff: true, includeStaffMasterData: true, includeRoleAssignments: false, cancellationToken);
            return userEntity.ToUserWithStaffDto();
        }

        public async Task<long> GetUserIdByUserNameAsync(string userName, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(userName);

            // The query is tracked but only Id is used. An unknown name throws instead of
            // returning 0.
            User userEntity = await Entities.User.FirstOrDefaultAsync(u => u.UserName == userName, cancellationToken);
            if (userEntity == null)
                throw new UserNotFoundException();

            return userEntity.Id;
        }

        /// <summary>
        /// Get the user with the given id and his role assignments from the database.
        /// </summary>
        public async Task<UserWithRolesAndStaffId> GetUserWithRolesAsync(long userId, CancellationToken cancellationToken = default)
        {
            // The two Include paths load each assignment's role with its rights and its access
            // resource right with the staff groups it grants access to. Both are read untracked.
            User userEntity = await Entities.User.AsNoTracking()
                                                 .Include(u => u.RoleAssignments.Select(ra => ra.Role).Select(r => r.Rights))
                                                 .Include(u => u.RoleAssignments.Select(ra => ra.AccessResourceRight.AccessForStaffOfStaffGroups))
                                                 .FirstOrDefaultAsync(x => x.Id == userId, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException(userId);

            return userEntity.ToUserWithRolesAndStaffId();
        }

        // User licence settings
        public async Task<UserLicenseSettingsDto> GetUserLicenseSettingsAsync(long userId, CancellationToken cancellationToken = default)
        {
            // No navigation is included. LicenseSettings is read from the user entity, and the
            // user id is passed to ToDto separately.
            User userEntity = await GetUserEntityAsync(userId, asNoTracking: true, includeStaff: false, includeStaffMasterData: false, includeRoleAssignments: false, cancellationToken);
            return userEntity.LicenseSettings.ToDto(userEntity.Id);
        }

        public async Task<UserLicenseSettingsDto> EditUserLicenseSettingsAsync(UserLicenseSettingsDto userLicenseSettings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(userLicenseSettings);

            // Loaded with tracking so that the changes ImportDto makes to LicenseSettings are
            // detected and written by SaveChangesAsync.
            User userEntity = await GetUserEntityAsync(userLicenseSettings.UserId, asNoTracking: false, includeStaff: false, includeStaffMasterData: false, includeRoleAssignments: false, cancellationToken);

            userEntity.LicenseSettings.ImportDto(userLicenseSettings);

            await Entities.SaveChangesAsync(cancellationToken);

            return userEntity.LicenseSettings.ToDto(userEntity.Id);
        }

        public Task<int> GetActivatedWorkflowUsersAsync(CancellationToken cancellationToken = default)
        {
            // Counted in the database: the number of users whose license settings allow workflow
            // use.
            return Entities.User.CountAsync(userEntity => userEntity.LicenseSettings.IsAllowedToUseWorkflow, cancellationToken);
        }

        // Private methods
        private IQueryable<User> GetUserWithEmailQueryable(bool asNoTracking)
        {
            // Includes staff and its master data so that ToUserWithEmailAndStaffDto can read the
            // staff e-mail. AsNoTracking is applied after the includes.
            IQueryable<User> queryable = Entities.User
                                                 .Include(userEntity => userEntity.Staff)
                                                 .Include(userEntity => userEntity.Staff.MasterData);

            if (asNoTracking)
                queryable = queryable.AsNoTracking();

            return queryable;
        }

        /// <summary>
        /// Get the amount of users from the database. Attention: Deleted users are not included!
        /// </summary>
        public Task<int> GetAmountOfUsersAsync(CancellationToken cancellationToken = default)
        {
            // A plain row count of the user set, computed in the database.
            return Entities.User.CountAsync(cancellationToken);
        }

        /// <summary>
        /// Check if username already exists.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="idOfUserToIgnore">When this id is passed, the user with this id is ignored when performing the check for an existing username.</param>
        public Task<bool> IsUserNameAlreadyTakenAsync(string username, long idOfUserToIgnore = 0, CancellationToken cancellationToken = default)
        {
            // For example, when user 7 is renamed to an existing name, passing 7 keeps user 7's
            // own row out of the match, so only another user holding that name returns true. With
            // the default 0, every user whose name matches counts.
            return Entities.User.AnyAsync(user => user.UserName == username && user.Id != idOfUserToIgnore);
        }

        public async Task<long?> GetStaffIdFromUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            // An unknown user id throws, while a known user without staff returns null, so callers
            // can tell the two cases apart.
            User user = await Entities.UserWithStaff.FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);

            if (user == null)
                throw new UserNotFoundException(userId);

            // No staff because it might have been deleted meanwhile.
            if (user.Staff == null)
                return null;

            return user.Staff.Id;
        }

        /// <summary>
        /// Edit the given user in the database.
        /// </summary>
        public async Task<DetailedUserDto> EditUserAsync(DetailedUserDto userAsDto, CancellationToken cancellationTokena = default)
        {
            // Validates the argument before the tracked load below.
            CheckUtils.EnsureNotNull(userAsDto);

            // Loaded with tracking and with claims, logins and role assignments, so that the
            // collections replaced below are already loaded and every change is saved by
            // SaveChangesAsync.
            User userAsEntity = await GetUserWithAuthorizationEntityByIdAsync(userAsDto.Id, asNoTracking: false, cancellationTokena);

            if (userAsEntity != null)
            {
                // Update properties.
                userAsEntity.PasswordHash = userAsDto.PasswordHash;
                // Only the properties set in this block are copied. Id, IsPredefined, role
                // assignments and license settings are left as they are on the entity.
                userAsEntity.SecurityStamp = userAsDto.SecurityStamp;
                userAsEntity.LockoutEnabled = userAsDto.LockoutEnabled;
                userAsEntity.LockoutEndDateUtc = userAsDto.LockoutEndDateUtc;
                userAsEntity.AccessFailedCount = userAsDto.AccessFailedCount;
                userAsEntity.TwoFactorEnabled = userAsDto.TwoFactorEnabled;
                userAsEntity.IsLdapUser = userAsDto.IsLdapUser;
                userAsEntity.UserName = userAsDto.UserName;

                // Replace claims.
                Entities.Set<IXSALIA.TMWeb.TMWebEntityModel.Claim>().RemoveRange(userAsEntity.Claims.ToList());
                // The old claims were removed through a ToList copy, so the navigation collection
                // is not changed while it is being enumerated. New claim entities, with Ids taken
                // from the DTO, then replace the collection.
                userAsEntity.Claims = userAsDto.Claims.Select(c => new IXSALIA.TMWeb.TMWebEntityModel.Claim
                {
                    Id = c.Id,
                    ClaimType = c.ClaimType,
                    ClaimValue = c.ClaimValue,
                    User = userAsEntity,
                }).ToList();

                userAsEntity.Email = userAsDto.Email;
                userAsEntity.EmailConfirmed = userAsDto.EmailConfirmed;
                userAsEntity.EmailAddressSourceType = userAsDto.EmailAddressSourceType;

                // Replace logins
                Entities.Set<Login>().RemoveRange(userAsEntity.Logins.ToList());
                // Logins are replaced in the same way: the old rows are removed from their set and
                // new Login entities are built from the DTO.
                userAsEntity.Logins = userAsDto.Logins.Select(l => new Login
                {
                    User = userAsEntity,
                    LoginProvider = l.LoginProvider,
                    ProviderKey = l.ProviderKey,
                }).ToList();

                userAsEntity.PhoneNumber = userAsDto.PhoneNumber;
                userAsEntity.PhoneNumberConfirmed = userAsDto.PhoneNumberConfirmed;

                // The staff link is switched when no staff is linked or its id differs; an
                // unknown StaffId leaves the current staff in place.
                if (userAsEntity.Staff == null || userAsEntity.Staff.Id != userAsDto.StaffId)
                {
                    // Load staff from database
                    var staffEntity = await Entities.Staff.FirstOrDefaultAsync(s => s.Id == userAsDto.StaffId, cancellationTokena);
                    // When the DTO's StaffId matches a row, the staff navigation is switched to
                    // that row. A StaffId with no match leaves the current link unchanged.
                    if (staffEntity != null)
                        userAsEntity.Staff = staffEntity;
                }

                // Save changes
                await Entities.SaveChangesAsync(cancellationTokena);

                // Returns the mapping of the tracked entity after the save, so its claims and
                // logins are the newly created ones.
                return userAsEntity.ToDetailedUserDto();
            }

            return null;
        }

        public async Task RemoveStaffFromUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserWithAuthorizationEntityByIdAsync(userId, asNoTracking: false, cancellationToken);
            // Both ends of the one-to-one link are cleared so the context holds a consistent state
            // before saving. An unknown userId has already thrown in the lookup above.
            if (userEntity.Staff != null)
            {
                userEntity.Staff.User = null;
            }
            userEntity.Staff = null;
            // With no staff linked, the e-mail address can no longer come from the staff record,
            // so its source is set to EmailAddressOfUser.
            userEntity.EmailAddressSourceType = UserEmailAddressSourceType.EmailAddressOfUser;

            // Commits the link removal and the new e-mail source in one save.
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Delete a user from the database by his id. Attention: This permanently removes the references to any changed change entry!
        /// </summary>
        /// <returns>The deleted user</returns>
        public async Task<DetailedUserDto> DeleteUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            // All dependent collections are included so the context tracks them when the user is
            // removed. How each dependent is handled on save follows the model's relationship
            // configuration.
            User userEntity = await Entities.User
                .Include(entity => entity.Logins)
                .Include(entity => entity.Claims)
                .Include(entity => entity.RoleAssignments.Select(roleAssignmentEntity => roleAssignmentEntity.Role).Select(roleEntity => roleEntity.Rights))
                .Include(entity => entity.RoleAssignments.Select(roleAssignmentEntity => roleAssignmentEntity.AccessResourceRight.AccessForStaffOfStaffGroups))
                .Include(user => user.UserDocuments)
                .Include(user => user.ChangeEntriesForTimeBooking)
                .Include(user => user.ChangeEntriesForAbsenceCause)
                .Include(user => user.ChangeEntriesForStaffAbsence)
                .Include(user => user.ChangeEntriesForGroupAbsence)
                .FirstOrDefaultAsync(u => u.Id == userId);

            // An unknown id throws before any change is made to the context.
            if (userEntity == null)
                throw new UserNotFoundException(userId);

            // The DTO is built before removal because it is the only copy of the user's data that
            // is returned once the row is deleted.
            DetailedUserDto userDto = userEntity.ToDetailedUserDto(); // Cache business object

            // Remove staff relation
            Staff staffEntity = Entities.Staff.SingleOrDefault(staffEntity => staffEntity.UserId == userId);
            if (staffEntity != null)
            {
                // Only the staff's link to the user is cleared; the staff record itself is kept.
                staffEntity.User = null;
            }

            // Remove table information configurations associated with the user
            Entities.TableInformationConfiguration.RemoveRange(Entities.UserTableViewConfiguration.Where(x => x.User_Id == userId).SelectMany(x => x.InformationConfiguration));
            // The same cleanup is applied to print configurations. Only the
            // InformationConfiguration children are removed here, selected by User_Id across both
            // configuration kinds.
            Entities.TableInformationConfiguration.RemoveRange(Entities.UserTablePrintConfiguration.Where(x => x.User_Id == userId).SelectMany(x => x.InformationConfiguration));

            // Remove user
            Entities.User.Remove(userEntity);

            // Remove user references in system diagnosis
            List<SystemDiagnosisEntity> affectedEntries = await Entities.SystemDiagnoses.Where(x => x.UserId == userId).ToListAsync();
            // System diagnosis rows are kept; both the foreign key and the navigation are nulled
            // so that they no longer point to the deleted user.
            foreach (var entity in affectedEntries)
            {
                entity.UserId = null;
                entity.User = null;
            }

            // This single save commits the staff unlink, the configuration removals, the user
            // deletion and the diagnosis updates together.
            await Entities.SaveChangesAsync(cancellationToken);

            return userDto;
        }

        /// <summary>
        /// Get all user rights from the database.
        /// </summary>
        public async Task<IEnumerable<UserRightDto>> GetUserRightsAsync(CancellationToken cancellationToken = default)
        {
            // Every row in UserRights is loaded and mapped one by one; an empty table gives an
            // empty list.
            List<UserRightDto> userRightsAsDtos = new List<UserRightDto>();
            IList<UserRight> userRightEntities = await Entities.UserRights.ToListAsync(cancellationToken);
            foreach (var userRightEntity in userRightEntities)
            {
                userRightsAsDtos.Add(userRightEntity.ToDto());
            }
            return userRightsAsDtos;
        }

        /// <summary>
        /// Used when no navigation data is needed, for example by GetBasicUserAsync. It throws
        /// UserNotFoundException with the id instead of returning null.
        /// </summary>
        private async Task<User> GetUserEntityWithoutLoadingReferencesByIdAsync(long userId, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            IQueryable<User> queryable = Entities.User;

            if (asNoTracking)
                queryable = queryable.AsNoTracking();

            User userEntity = await queryable.FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException(userId);

            return userEntity;
        }

        /// <summary>
        /// Combines the authorization query with an id match. Edit, remove-staff and login-info
        /// methods rely on it to throw for unknown ids.
        /// </summary>
        private async Task<User> GetUserWithAuthorizationEntityByIdAsync(long userId, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            User userEntity = await GetUserQueryableWithAuthorization(asNoTracking).FirstOrDefaultAsync(entity => entity.Id == userId, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException(userId);

            return userEntity;
        }

        /// <summary>
        /// Builds the query only; it runs when a caller applies FirstOrDefaultAsync or a similar
        /// operator.
        /// </summary>
        private IQueryable<User> GetUserQueryable(bool asNoTracking, bool includeStaff, bool includeStaffMasterData, bool includeRoleAssignments)
        {
            IQueryable<User> queryable = Entities.User;

            if (asNoTracking)
                queryable = queryable.AsNoTracking();
            
            // Master data is nested under staff, so includeStaffMasterData has an effect only when
            // includeStaff is true. For example, includeStaff false with includeStaffMasterData
            // true loads neither.
            if(includeStaff)
            {
                queryable = queryable.Include(userEntity => userEntity.Staff);
                if (includeStaffMasterData)
                    queryable = queryable.Include(userEntity => userEntity.Staff.MasterData);
            }
                
            if (includeRoleAssignments)
            {
                // The two paths are the same as in GetUserWithRolesAsync: role with rights, and
                // access resource right with staff groups.
                queryable = queryable.Include(user => user.RoleAssignments.Select(ra => ra.Role).Select(r => r.Rights))
                                     .Include(user => user.RoleAssignments.Select(ra => ra.AccessResourceRight.AccessForStaffOfStaffGroups));
            }

            return queryable;
        }

        private IQueryable<User> GetUserQueryableWithAuthorization(bool asNoTracking)
        {
            // Logins and claims are always included here, because editing and login-info mapping
            // read them. Staff is not part of this query.
            var queryable = Entities.User.Include(userEntity => userEntity.Logins)
                                          .Include(userEntity => userEntity.Claims)
                                          .Include(userEntity => userEntity.RoleAssignments.Select(roleAssignmentEntity => roleAssignmentEntity.Role).Select(roleEntity => roleEntity.Rights))
                                          .Include(userEntity => userEntity.RoleAssignments.Select(roleAssignmentEntity => roleAssignmentEntity.AccessResourceRight.AccessForStaffOfStaffGroups));

            if (asNoTracking)
                queryable = queryable.AsNoTracking();

            return queryable;
        }

        /// <summary>
        /// Get the user with the given id from the database.
        /// </summary>
        /// <param name="userId">The id of the user to get</param>
        /// <param name="asNoTracking">Whether the object should be tracked by the DbContext</param>
        /// <param name="includeStaff">Whether the associated staff entity should be included</param>
        /// <param name="includeRoleAssignments">Whether the associated role assignment entities should be included</param>
        private async Task<User> GetUserEntityAsync(long userId,
                                                    bool asNoTracking,
                                                    bool includeStaff,
                                                    bool includeStaffMasterData,
                                                    bool includeRoleAssignments,
                                                    CancellationToken cancellationToken = default)
        {
            // Passes its flags straight to GetUserQueryable and turns a missing row into
            // UserNotFoundException carrying the id.
            User userEntity = await GetUserQueryable(asNoTracking, includeStaff, includeStaffMasterData, includeRoleAssignments).FirstOrDefaultAsync(entity => entity.Id == userId, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException(userId);

            return userEntity;
        }

        /// <summary>
        /// Get the user with the given user name from the database, including authorization data and staff.
        /// </summary>
        /// <param name="userName">The user name to get</param>
        /// <param name="asNoTracking">Whether the object should be tracked by the DbContext</param>
        private async Task<User> GetUserEntityByUserNameAsync(string userName,
                                                              bool asNoTracking,
                                                              CancellationToken cancellationToken = default)
        {
            // Adds Staff on top of the authorization includes. The not-found exception carries no
            // id because the lookup is by name.
            User userEntity = await GetUserQueryableWithAuthorization(asNoTracking).Include(entity => entity.Staff).FirstOrDefaultAsync(u => u.UserName == userName, cancellationToken);

            if (userEntity == null)
                throw new UserNotFoundException();

            return userEntity;
        }

        /// <summary>
        /// For example, with id 5: an active staff with no user qualifies, an active staff linked
        /// to user 5 qualifies, while one linked to user 9, or any inactive staff, is excluded.
        /// </summary>
        public async Task<IEnumerable<StaffWithEmailDto>> GetLinkableStaffForUserAsync(long id, CancellationToken cancellationToken = default)
        {
            return (await Entities.Staff
                .Include(staffEntity => staffEntity.MasterData)
                .Where(staffEntity => staffEntity.IsActive)
                .Where(staffEntity => !staffEntity.UserId.HasValue || staffEntity.UserId == id)
                .ToListAsync(cancellationToken))
                .Select(staffEntity => staffEntity.ToStaffWithEmailDto())
                .ToList();
        }

        public async Task<bool> IsNoUserAvailableAsync(CancellationToken cancellationToken = default)
        {
            // Returns true only when the user table has no rows at all.
            return !(await Entities.User.AnyAsync());
        }

        public async Task<DetailedUserDto> GetPredefinedAdministrativeUserAsync(CancellationToken cancellationToken = default)
        {
            // Loads every predefined user with its role assignments and roles. The count is
            // checked afterwards, so zero or several matches are logged instead of failing here.
            var predefinedUsers = await Entities.User
                .Include(user => user.RoleAssignments)
                .Include(user => user.RoleAssignments.Select(roleAssignment => roleAssignment.Role))
                .Where(user => user.IsPredefined)
                .ToListAsync(cancellationToken);

            // Multiple users with IsPredefined property? This should not happen but here
            // are we to control it.
            if (predefinedUsers.Count() != 1)
            {
                logger.Warn("Expected was 1 predefined administrative user. Actually there are: " + predefinedUsers.Count());
            }

            // When several predefined users exist, one of them is used, and which one is not
            // defined because the query has no ordering.
            User foundUser = predefinedUsers.FirstOrDefault();

            if(foundUser is null)
            {
                // Execption should never be thrown as there must always be a predefined administrative user. Nevertheless
                // we are treating this with an Exception at this point.
                throw new InvalidOperationException("There was no predefined administrative foundUser.");
            }

            // Only the id is kept. The full detail is read again through GetDetailedUserAsync,
            // untracked and with the complete include set, instead of mapping this tracked entity.
            long foundUserId = foundUser.Id;

            // Avoid having the same dbcontext reference twice
            return await GetDetailedUserAsync(foundUserId, cancellationToken);
        }

        public async Task<bool> IsStaffIdAlreadyAssignedToUserAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Looks for any user whose linked staff has this id. Users without staff never match.
            var user = await Entities.User.Include(user => user.Staff).FirstOrDefaultAsync(u => u.Staff.Id == staffId);
            return user != null;
        }

        public async Task<bool> IsLdapUserAlreadyAssignedAsync(CancellationToken cancellationToken = default)
        {
            // True when at least one user is flagged as an LDAP user.
            return await Entities.User.AnyAsync(u => u.IsLdapUser);
        }
    }
}
