/*
 * Declares an observable whose subscribers receive sequences of
 * ChangedEvaluationMonthOfStaffEvent, plus two asynchronous checks: one for a single staff member
 * and one for many.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
  public interface ICheckForEvaluationMonthChangeCore :
    ITMWebObservable<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>
  {
    #region CheckForNewMonthAsync

    Task CheckForNewMonthAsync(
      long staffId,
      Date currentWorkingDay,
      CancellationToken cancellationToken = default);

    /// <summary>
    /// This is the batch form of the check above: each dictionary key is a staff id, and its value
    /// is that staff member's Date.
    /// </summary>
    Task CheckForNewMonthAsync(
      IDictionary<long, Date> currentWorkingDayOfStaff,
      CancellationToken cancellationToken = default);

    #endregion
  }
}
