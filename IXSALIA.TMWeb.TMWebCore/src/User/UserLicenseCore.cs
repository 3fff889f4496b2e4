/*
 * Reads and edits per-user license settings, and checks a usage limit only when an app or workflow
 * permission is switched from off to on. Edits run one at a time through a static semaphore that
 * every instance of the class shares. Inside the lock, the stored settings are read again and
 * compared with the requested ones, and the matching restriction holder runs its check before the
 * data accessor saves. Reads and the count of activated workflow users go straight to the
 * accessor.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.User;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.User.License;

namespace IXSALIA.TMWeb.TMWebCore.User
{
    public class UserLicenseCore : IUserLicenseCore
    {
        private readonly IUserDataAccessor userDataAccessor;
        private readonly IRestrictionCore restrictionCore;

        public UserLicenseCore(IUserDataAccessor userDataAccessor, IRestrictionCore restrictionCore)
        {
            this.userDataAccessor = userDataAccessor;
            this.restrictionCore = restrictionCore;
        }

        public Task<UserLicenseSettingsDto> GetUserLicenseSettingsAsync(long userId,
            CancellationToken cancellationToken = new CancellationToken())
        {
            return userDataAccessor.GetUserLicenseSettingsAsync(userId, cancellationToken);
        }

        public async Task<UserLicenseSettingsDto> EditUserLicenseSettingsAsync(
            UserLicenseSettingsDto userLicenseSettingsToSet,
            CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(userLicenseSettingsToSet);

            // The wait sits before the try, so a cancellation while queued throws without reaching
            // the finally, and Release is never called for a slot that was never taken.
            await locker.WaitAsync(cancellationToken);
            try
            {
                return await EditUserLicenseSettingsInsideLockAsync(userLicenseSettingsToSet, cancellationToken);
            }
            finally
            {
                locker.Release();
            }
        }

        public Task<int> GetActivatedWorkflowUsersAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return userDataAccessor.GetActivatedWorkflowUsersAsync(cancellationToken);
        }

        private async Task<UserLicenseSettingsDto> EditUserLicenseSettingsInsideLockAsync(
            UserLicenseSettingsDto userLicenseSettingsToSet,
            CancellationToken cancellationToken = new CancellationToken())
        {
            CheckUtils.EnsureNotNull(userLicenseSettingsToSet);

            // The stored settings are read inside the lock, so an edit waiting behind another sees
            // that edit's saved values rather than older ones.
            UserLicenseSettingsDto currentLicenseSettings =
                await GetUserLicenseSettingsAsync(userLicenseSettingsToSet.UserId, cancellationToken);

            // Only a change from false to true calls the app limit check. For example, stored
            // false and requested true runs the check, while true to true, or true to false, skips
            // it.
            if (!currentLicenseSettings.IsAllowedToUseApp && userLicenseSettingsToSet.IsAllowedToUseApp)
            {
                await restrictionCore.AppRestrictionHolder.CheckIsLimitReachedWithAdditionalAsync(cancellationToken);
            }

            // The workflow flag follows the same rule, independent of the app flag, so one edit
            // can run both checks.
            if (!currentLicenseSettings.IsAllowedToUseWorkflow && userLicenseSettingsToSet.IsAllowedToUseWorkflow)
            {
                await restrictionCore.WorkflowRestrictionHolder.CheckIsLimitReachedWithAdditionalAsync(
                    cancellationToken);
            }

            return await userDataAccessor.EditUserLicenseSettingsAsync(userLicenseSettingsToSet, cancellationToken);
        }

        /// <summary>
        /// Because the field is static, edits from all instances in the process are serialized, and
        /// each read, check and save sequence finishes before the next one starts.
        /// </summary>
        private static readonly SemaphoreSlim locker = new SemaphoreSlim(1);
    }
}
