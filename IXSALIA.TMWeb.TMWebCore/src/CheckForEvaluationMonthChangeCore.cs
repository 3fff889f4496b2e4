/*
 * Detects when a staff member's evaluation month changes. For each staff member and working day,
 * it asks the contract analysis core for that day's month definition. It compares this with the
 * month last remembered for that staff member in a static dictionary shared by all instances.
 * Changed or first-seen months are collected into one batch and written back to the dictionary.
 * The batch then goes to the observers subscribed on this instance. Observers must subscribe
 * before a check runs. A change is remembered at once, so a later check for the same month reports
 * nothing again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Date = Itenso.TimePeriod.Date;

namespace IXSALIA.TMWeb.TMWebCore
{
  public class CheckForEvaluationMonthChangeCore
    : ICheckForEvaluationMonthChangeCore, ITMWebObservable<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>
  {
    /// <summary>
    /// This is static, so all instances share the remembered months for the lifetime of the
    /// process; it is a ConcurrentDictionary, so it may be read and written from parallel calls.
    /// </summary>
    private static readonly IDictionary<long, MonthDefinitionDto> currentMonthOfStaff =
      new ConcurrentDictionary<long, MonthDefinitionDto>();

    private readonly IContractAnalysisCore contractAnalysisCore;
    /// <summary>
    /// The observer list belongs to each instance, while the remembered months are shared by all of
    /// them. A subscriber hears only about checks made through this instance.
    /// </summary>
    private readonly IList<IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>> observers =
      new List<IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>>();

    public CheckForEvaluationMonthChangeCore(IContractAnalysisCore contractAnalysisCore)
    {
      this.contractAnalysisCore = contractAnalysisCore;
    }

    public async Task CheckForNewMonthAsync(long staffId, Date currentWorkingDay,
      CancellationToken cancellationToken = default)
    {
      // The single-staff overload wraps its arguments in a one-entry dictionary, so both overloads
      // go through the same comparison and notification.
      await CheckForNewMonthAsync(new Dictionary<long, Date>
      {
        {staffId, currentWorkingDay}
      }, cancellationToken);
    }

    public async Task CheckForNewMonthAsync(
      IDictionary<long, Date> currentWorkingDayOfStaff, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(currentWorkingDayOfStaff);
      IList<ChangedEvaluationMonthOfStaffEvent> changedEvaluationMonthsOfStaff =
        new List<ChangedEvaluationMonthOfStaffEvent>();
      foreach (var staffId in currentWorkingDayOfStaff.Keys)
      {
        Date? currentWorkingDay = currentWorkingDayOfStaff[staffId];
        if (currentWorkingDay == null)
        {
          continue;
        }

        var actMonth =
          await contractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(currentWorkingDay.Value, staffId,
            cancellationToken);
        // Example: if the remembered month and the new one have the same first and last days,
        // nothing is reported. If the working day falls in the next month, the first day differs,
        // so an event is added and the remembered month is replaced.
        bool found = currentMonthOfStaff.TryGetValue(staffId, out var foundMonth);
        // The first check for a staff member always reports a change, because nothing has been
        // remembered yet.
        // MonthDefinitionDto has no value equality: a month is the same when its first and last days are.
        bool isFoundMonthChanged = !found || actMonth.FirstDayOfMonth != foundMonth.FirstDayOfMonth || actMonth.LastDayOfMonth != foundMonth.LastDayOfMonth;
        if (!found || isFoundMonthChanged)
        {
          changedEvaluationMonthsOfStaff.Add(new ChangedEvaluationMonthOfStaffEvent
          {
            StaffId = staffId,
            CurrentMonth = actMonth
          });
          // The dictionary is updated before observers are informed. If the contract analysis call
          // throws for a later staff member, months already updated stay remembered, but no events
          // are sent for them.
          currentMonthOfStaff[staffId] = actMonth;
        }
      }

      // One call produces at most one notification per observer. That notification carries all
      // changed staff members together.
      InformObservers(changedEvaluationMonthsOfStaff);
    }

    public void SubscribeMany(IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>[] observers)
    {
      foreach (var observer in observers)
      {
        Subscribe(observer);
      }
    }

    /// <summary>
    /// A duplicate subscription is not added a second time, but it still gets its own Unsubscriber.
    /// </summary>
    public IDisposable Subscribe(IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>> observer)
    {
      if (!observers.Contains(observer))
      {
        observers.Add(observer);
      }

      return new Unsubscriber<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>(observers, observer);
    }

    private void InformObservers(IEnumerable<ChangedEvaluationMonthOfStaffEvent> events)
    {
      CheckUtils.EnsureNotNull(events);

      // An empty batch is not sent, so observers hear only about real changes.
      if (events.Empty())
      {
        return;
      }

      foreach (var observer in observers)
      {
        // Each observer gets its own task from DefaultTaskScheduler.StartNew, and none of these
        // tasks is awaited. CheckForNewMonthAsync therefore finishes without waiting for OnNext.
        // Every observer receives the same list instance.
        DefaultTaskScheduler.StartNew(() => { observer.OnNext(events); },
          "observer pattern for changed evaluation months of staff");
      }
    }
  }
}
