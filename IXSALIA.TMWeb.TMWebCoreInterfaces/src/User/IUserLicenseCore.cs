/*
 * Declares reading license settings by user id and editing them through a full
 * UserLicenseSettingsDto, plus a count of activated workflow users returned as an int.
 */
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.User.License;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.User
{
    public interface IUserLicenseCore
    {
        Task<UserLicenseSettingsDto> GetUserLicenseSettingsAsync(long userId, CancellationToken cancellationToken = default);
        Task<UserLicenseSettingsDto> EditUserLicenseSettingsAsync(UserLicenseSettingsDto userLicenseSettingsToSet, CancellationToken cancellationToken = default);

        Task<int> GetActivatedWorkflowUsersAsync(CancellationToken cancellationToken = default);
    }
}
