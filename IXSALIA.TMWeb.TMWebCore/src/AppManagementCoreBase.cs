/*
 * Answers questions about the mobile app's licensing by handing each one to an injected
 * collaborator. The activated-user count comes from the data accessor. The two limit checks go to
 * the restriction core's app restriction holder. Per-user and per-staff permission is read from
 * the IsAllowedToUseApp flag of the matching license settings. The four collaborators are set once
 * in the constructor and never replaced, so the methods share no changing state and need no call
 * order.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.User;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using Version = System.Version;

namespace IXSALIA.TMWeb.TMWebCore
{
  public class AppManagementCoreBase : IAppManagementCoreBase
  {
    private readonly IAppManagementDataAccessorBase appManagementDataAccessorBase;
    private readonly IRestrictionCore restrictionCore;
    private readonly IUserLicenseCore userLicenseCore;
    private readonly IStaffLicenseCore staffLicenseCore;

    public AppManagementCoreBase(
      IAppManagementDataAccessorBase appManagementDataAccessorBase, IRestrictionCore restrictionCore,
      IUserLicenseCore userLicenseCore, IStaffLicenseCore staffLicenseCore)
    {
      this.appManagementDataAccessorBase = appManagementDataAccessorBase;
      this.restrictionCore = restrictionCore;
      this.userLicenseCore = userLicenseCore;
      this.staffLicenseCore = staffLicenseCore;
    }

    /// <summary>
    /// The version is fixed at major 1, minor 0 and does not depend on any injected data.
    /// </summary>
    public Version GetAppApiVersion() => new Version(1, 0);

    public int GetActivatedAppUsers()
    {
      return appManagementDataAccessorBase.GetAmountOfUsersAllowedToUseApp();
    }

    public Task<bool> IsAppUserLimitReachedAsync(CancellationToken cancellationToken = default)
    {
      return restrictionCore.AppRestrictionHolder.IsLimitReachedAsync(cancellationToken);
    }

    /// <summary>
    /// This differs from IsAppUserLimitReachedAsync only in which method of the same restriction
    /// holder is called.
    /// </summary>
    public Task<bool> IsAppUserLimitReachedWithAdditionalUserAsync(CancellationToken cancellationToken = default)
    {
      return restrictionCore.AppRestrictionHolder.IsLimitReachedWithAdditionalAsync(cancellationToken);
    }

    public async Task<bool> IsUserAllowedToUseAppAsync(long userId, CancellationToken cancellationToken = default)
    {
      // The settings object is used without a null check, so a null result from
      // GetUserLicenseSettingsAsync ends in a NullReferenceException at the next line.
      var userLicenseSettings = await userLicenseCore.GetUserLicenseSettingsAsync(userId, cancellationToken);

      return userLicenseSettings.IsAllowedToUseApp;
    }

    public async Task<bool> IsStaffAllowedToUseAppAsync(long staffId, CancellationToken cancellationToken = default)
    {
      // The settings are dereferenced directly, so a null result from GetStaffLicenseSettingsAsync
      // throws a NullReferenceException here.
      var staffLicenseSettings =
        await staffLicenseCore.GetStaffLicenseSettingsAsync(staffId, cancellationToken);

      return staffLicenseSettings.IsAllowedToUseApp;
    }
  }
}
