/*
 * Subscribes to group absence and staff group assignment change events but takes no action on any
 * of them: every OnNext, OnError and OnCompleted body is empty.
 */
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
  public class ObserverForILeaveCoreForStaffGroups : IObserver<IList<GroupAbsenceChangedEvent>>, IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>
  {
    void IObserver<IList<GroupAbsenceChangedEvent>>.OnCompleted()
    {
    }

    void IObserver<IList<GroupAbsenceChangedEvent>>.OnError(Exception error)
    {
    }

    /// <summary>
    /// A batch passed in here is neither read nor stored.
    /// </summary>
    void IObserver<IList<GroupAbsenceChangedEvent>>.OnNext(IList<GroupAbsenceChangedEvent> value)
    {
    }

    void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnNext(
      IList<StaffGroupStaffAssignmentChangedEvent> value)
    {
    }

    void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnError(
      Exception error)
    {
    }

    void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnCompleted()
    {
    }
  }
}
