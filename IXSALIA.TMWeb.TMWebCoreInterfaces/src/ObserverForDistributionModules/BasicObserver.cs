/*
 * Implements IObserverForAppCommunicationHandler and six IObserver<T> interfaces, all explicitly.
 * Every OnNext, OnError and OnCompleted body is empty, so each event, error or completion
 * delivered to an instance is ignored. Because the implementations are explicit, they can be
 * called only through a reference typed as the matching observer interface, not through a
 * BasicObserver variable.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ObserverForDistributionModules
{
  /// <summary>
  /// The class has no fields and no other members, so one instance can be subscribed to any number
  /// of these sources without keeping state between calls.
  /// </summary>
  public class BasicObserver : IObserverForAppCommunicationHandler,
    IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>,
    IObserver<StaffChangedEvent>,
    IObserver<UserChangedEvent>,
    IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>,
    IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>,
    IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>
  {
    #region IObserverForAppCommunicationHandler

    void IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>.OnCompleted()
    {
    }

    /// <summary>
    /// The exception is neither rethrown nor recorded, so an error sent by a source ends here
    /// without effect.
    /// </summary>
    void IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>.OnError(Exception error)
    {
    }

    /// <summary>
    /// The sequence is never enumerated, so a lazily built batch passed in here is never evaluated.
    /// </summary>
    void IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>.OnNext(IEnumerable<StaffLeaveInformationChangedEvent> events)
    {
    }

    void IObserver<StaffChangedEvent>.OnCompleted()
    {
    }

    void IObserver<StaffChangedEvent>.OnError(Exception error)
    {
    }

    /// <summary>
    /// Staff and user changes arrive as single events, while the other four observers receive
    /// sequences of events.
    /// </summary>
    void IObserver<StaffChangedEvent>.OnNext(StaffChangedEvent e)
    {
    }

    void IObserver<UserChangedEvent>.OnCompleted()
    {
    }

    void IObserver<UserChangedEvent>.OnError(Exception error)
    {
    }

    void IObserver<UserChangedEvent>.OnNext(UserChangedEvent e)
    {
    }

    void IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>.OnCompleted()
    {
    }

    void IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>.OnError(Exception error)
    {
    }

    void IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>.OnNext(IEnumerable<TimeBalanceEntryChangedEvent> events)
    {
    }

    void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnCompleted()
    {
    }

    void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnError(Exception error)
    {
    }

    void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnNext(IEnumerable<ChangedWorkingDayOfStaffEvent> events)
    {
    }

    void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnCompleted()
    {
    }

    void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnError(Exception error)
    {
    }

    void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnNext(IEnumerable<CalculatedEvaluatedWorkingDayEvent> value)
    {
    }

    #endregion IObserverForAppCommunicationHandler
  }
}
