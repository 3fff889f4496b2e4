/*
 * Holds a user's app and workflow permissions as columns of the user row and copies them to and
 * from the license DTO.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.User.License;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// The licensed features a user may use, stored as LicenseSettings_ columns of the user.
    /// </summary>
    [ComplexType]
    public class UserLicenseSettings
    {
        public bool IsAllowedToUseApp { get; set; }

        public bool IsAllowedToUseWorkflow { get; set; }

        /// <summary>
        /// The complex type has no key of its own, so the caller passes the owning user's id.
        /// </summary>
        public UserLicenseSettingsDto ToDto(long userId)
        {
            return new UserLicenseSettingsDto
            {
                UserId = userId,
                IsAllowedToUseApp = IsAllowedToUseApp,
                IsAllowedToUseWorkflow = IsAllowedToUseWorkflow
            };
        }

        /// <summary>
        /// Overwrites both flags from the dto.
        /// </summary>
        public void ImportDto(UserLicenseSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            IsAllowedToUseApp = dto.IsAllowedToUseApp;
            IsAllowedToUseWorkflow = dto.IsAllowedToUseWorkflow;
        }
    }
}
