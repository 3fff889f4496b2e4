/*
 * Holds a user account for Entity Framework and turns it into DTOs of growing detail. Every To
 * method copies the id, the user name and the predefined and LDAP flags. The others add the staff
 * link, e-mail, sign-in and lockout state, role assignments or license settings. Navigation
 * properties are virtual and may not be loaded, so a missing staff, license settings, role or
 * access right becomes null, and a missing collection becomes an empty list, instead of being
 * dereferenced. The roles DTO and the detailed DTO both map role assignments through one private
 * helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Booking;
using IXSALIA.TMWeb.TMWebEntityModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Notification;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.UserDocumentManagement;
using IXSALIA.TMWeb.TMWebEntityModel.UserRightManagement;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Authentification;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A user account with its sign-in data, its role assignments and the staff member it may be
    /// linked to.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Creates the three collections and the license settings so that a new user can get
        /// claims, logins and roles before it is saved. The license settings are a complex type,
        /// which EF cannot save as null. Documents, notification settings, hidden objects and
        /// change entries stay null until they are loaded.
        /// </summary>
        public User()
        {
            Claims = new List<Claim>();
            Logins = new List<Login>();
            RoleAssignments = new List<RoleUserAssignment>();
            LicenseSettings = new UserLicenseSettings();
        }

        [Key]
        public long Id { get; set; }

        /// <summary>
        /// The unique index makes saving a second user with the same name fail in the database.
        /// </summary>
        [Index(IsUnique = true)]
        [MaxLength(256)]
        public string UserName { get; set; }

        public string PasswordHash { get; set; }

        public string SecurityStamp { get; set; }

        public string Email { get; set; }

        public bool EmailConfirmed { get; set; }

        public UserEmailAddressSourceType EmailAddressSourceType { get; set; }

        public string PhoneNumber { get; set; }

        public bool PhoneNumberConfirmed { get; set; }

        public bool TwoFactorEnabled { get; set; }

        public DateTime? LockoutEndDateUtc { get; set; }

        public bool LockoutEnabled { get; set; }

        public int AccessFailedCount { get; set; }

        public bool IsPredefined { get; set; }

        public bool IsLdapUser { get; set; }

        /// <summary>
        /// Starts as all false from the constructor. The DTO methods still handle null, either as
        /// all false or as no settings.
        /// </summary>
        public UserLicenseSettings LicenseSettings { get; set; }

        /// <summary>
        /// Kept in the user's Staff_Id column; see TMWebEntities for why this link is not cascaded.
        /// </summary>
        public virtual Staff Staff { get; set; }

        public virtual IList<Claim> Claims { get; set; }

        public virtual IList<Login> Logins { get; set; }

        public virtual IList<RoleUserAssignment> RoleAssignments { get; set; }

        public virtual IList<UserDocument> UserDocuments { get; set; }

        public virtual ErrorHistoryUserNotificationSettings ErrorHistoryUserNotificationSettings { get; set; }

        public virtual IList<HiddenObjectInConfigurationAnalysis> HiddenObjectsInConfigurationAnalysis { get; set; }

        #region Change history entries made by this user

        public virtual IList<ChangeEntryForTimeBooking> ChangeEntriesForTimeBooking { get; set; }

        public virtual IList<ChangeEntryForAbsenceCause> ChangeEntriesForAbsenceCause { get; set; }

        public virtual IList<ChangeEntryForStaffAbsence> ChangeEntriesForStaffAbsence { get; set; }

        public virtual IList<ChangeEntryForGroupAbsence> ChangeEntriesForGroupAbsence { get; set; }

        #endregion

        #region To Dtos

        public UserDto ToUserDto()
        {
            return new UserDto
            {
                Id = Id,
                UserName = UserName,
                IsPredefined = IsPredefined,
                IsLdapUser = IsLdapUser
            };
        }

        /// <summary>
        /// StaffId is null when no staff member is linked, and also when Staff is not loaded and
        /// lazy loading does not fetch it.
        /// </summary>
        public UserWithStaffDto ToUserWithStaffDto()
        {
            return new UserWithStaffDto
            {
                Id = Id,
                UserName = UserName,
                IsPredefined = IsPredefined,
                IsLdapUser = IsLdapUser,
                StaffId = Staff?.Id
            };
        }

        /// <summary>
        /// The license flags fall back to false when LicenseSettings is null, so this DTO always
        /// has definite values.
        /// </summary>
        public UserWithEmailAndStaffDto ToUserWithEmailAndStaffDto()
        {
            return new UserWithEmailAndStaffDto
            {
                Id = Id,
                UserName = UserName,
                IsPredefined = IsPredefined,
                IsLdapUser = IsLdapUser,
                Email = Email,
                EmailAddressSourceType = EmailAddressSourceType,
                Staff = Staff?.ToStaffWithEmailDto(),
                IsAllowedToUseApp = LicenseSettings?.IsAllowedToUseApp ?? false,
                IsAllowedToUseWorkflow = LicenseSettings?.IsAllowedToUseWorkflow ?? false
            };
        }

        /// <summary>
        /// The only DTO here that carries the password hash and security stamp without roles, staff
        /// or license. It puts the confirmation flags and lockout counters alongside them.
        /// </summary>
        public UserWithLoginInfoDto ToUserWithLoginInfoDto()
        {
            return new UserWithLoginInfoDto
            {
                Id = Id,
                UserName = UserName,
                IsPredefined = IsPredefined,
                IsLdapUser = IsLdapUser,
                Email = Email,
                EmailConfirmed = EmailConfirmed,
                PasswordHash = PasswordHash,
                TwoFactorEnabled = TwoFactorEnabled,
                LockoutEndDateUtc = LockoutEndDateUtc,
                LockoutEnabled = LockoutEnabled,
                AccessFailedCount = AccessFailedCount,
                SecurityStamp = SecurityStamp
            };
        }

        /// <summary>
        /// Builds the role assignments through ToRoleAssignmentDtos, so roles and access rights
        /// should be loaded. Unlike ToUserWithEmailAndStaffDto, it sets LicenseSettings to null
        /// rather than all false when the settings are missing.
        /// </summary>
        public UserWithRolesAndStaffId ToUserWithRolesAndStaffId()
        {
            return new UserWithRolesAndStaffId
            {
                Id = Id,
                UserName = UserName,
                IsPredefined = IsPredefined,
                IsLdapUser = IsLdapUser,
                RoleAssignments = ToRoleAssignmentDtos(),
                StaffId = Staff?.Id,
                LicenseSettings = LicenseSettings?.ToDto(Id)
            };
        }

        /// <summary>
        /// The fullest form, holding everything the entity has except documents, notifications,
        /// hidden objects and change entries. Null Logins or Claims become empty lists, so the
        /// DTO's lists are never null.
        /// </summary>
        public DetailedUserDto ToDetailedUserDto()
        {
            return new DetailedUserDto
            {
                Id = Id,
                UserName = UserName,
                IsPredefined = IsPredefined,
                IsLdapUser = IsLdapUser,
                PasswordHash = PasswordHash,
                SecurityStamp = SecurityStamp,
                RoleAssignments = ToRoleAssignmentDtos(),
                Email = Email,
                EmailConfirmed = EmailConfirmed,
                EmailAddressSourceType = EmailAddressSourceType,
                PhoneNumber = PhoneNumber,
                PhoneNumberConfirmed = PhoneNumberConfirmed,
                TwoFactorEnabled = TwoFactorEnabled,
                LockoutEndDateUtc = LockoutEndDateUtc,
                LockoutEnabled = LockoutEnabled,
                AccessFailedCount = AccessFailedCount,
                Logins = (Logins ?? new List<Login>()).Select(login => login.ToDto()).ToList(),
                Claims = (Claims ?? new List<Claim>()).Select(claim => claim.ToDto()).ToList(),
                Staff = Staff?.ToStaffWithEmailDto(),
                LicenseSettings = LicenseSettings?.ToDto(Id)
            };
        }

        /// <summary>
        /// A staff group access right lists the ids of the groups it opens.
        /// </summary>
        private IList<RoleAssignmentDto> ToRoleAssignmentDtos()
        {
            // A null RoleAssignments gives an empty list. For each assignment, a missing Role
            // gives a null Role, a missing access resource right gives a null StaffAccessRight,
            // and missing staff groups give an empty Ids list. For example, an assignment whose
            // right opens the groups with ids 3 and 7 yields Ids [3, 7].
            return (RoleAssignments ?? new List<RoleUserAssignment>())
                .Select(roleAssignment => new RoleAssignmentDto
                {
                    Role = roleAssignment.Role?.ToDto(),
                    StaffAccessRight = roleAssignment.AccessResourceRight == null
                        ? null
                        : new StaffAccessRightDto
                        {
                            Type = roleAssignment.AccessResourceRight.AccessRightType,
                            Ids = (roleAssignment.AccessResourceRight.AccessForStaffOfStaffGroups ?? Enumerable.Empty<StaffGroupManagement.StaffGroup>())
                                .Select(staffGroup => staffGroup.Id)
                                .ToList()
                        }
                })
                .ToList();
        }

        #endregion
    }
}
