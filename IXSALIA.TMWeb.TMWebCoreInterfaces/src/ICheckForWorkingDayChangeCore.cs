/*
 * Declares an observable whose subscribers receive sequences of ChangedWorkingDayOfStaffEvent,
 * plus one asynchronous check that takes only an optional cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  public interface ICheckForWorkingDayChangeCore :
    ITMWebObservable<IEnumerable<ChangedWorkingDayOfStaffEvent>>
  {
    #region local checks

    Task CheckForChangedWorkingDaysAsync(
      CancellationToken cancellationToken = default);

    #endregion
  }
}
