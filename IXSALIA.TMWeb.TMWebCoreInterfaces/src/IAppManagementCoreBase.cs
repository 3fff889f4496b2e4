/*
 * Declares the members that report the app's API as a Version and answer questions about app
 * users. The count of activated users is synchronous, while the limit and permission checks are
 * asynchronous bool queries, either general or keyed by a long user or staff id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  public interface IAppManagementCoreBase
  {
    #region appInformation

    Version GetAppApiVersion();

    #endregion appInformation

    #region user management

    int GetActivatedAppUsers();

    Task<bool> IsAppUserLimitReachedAsync(
      CancellationToken cancellationToken = default);

    Task<bool> IsAppUserLimitReachedWithAdditionalUserAsync(
      CancellationToken cancellationToken = default);

    Task<bool> IsUserAllowedToUseAppAsync(
      long userId,
      CancellationToken cancellationToken = default);

    Task<bool> IsStaffAllowedToUseAppAsync(
      long staffId,
      CancellationToken cancellationToken = default);

    #endregion user management
  }
}
