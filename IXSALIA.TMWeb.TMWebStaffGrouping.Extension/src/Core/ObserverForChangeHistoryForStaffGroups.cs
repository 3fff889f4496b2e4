/*
 * Writes a change history entry for each group absence event, mapping added, edited and deleted
 * events to create, edit and delete entries with the matching old and new absence. OnNext only
 * queues the work on DefaultTaskScheduler. OnNextAsync then holds one dependency resolver for the
 * whole batch and processes the events one after another in list order.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
  public class ObserverForChangeHistoryForStaffGroups : IObserver<IList<GroupAbsenceChangedEvent>>
  {
    void IObserver<IList<GroupAbsenceChangedEvent>>.OnCompleted()
    {
    }

    void IObserver<IList<GroupAbsenceChangedEvent>>.OnError(Exception error)
    {
    }

    void IObserver<IList<GroupAbsenceChangedEvent>>.OnNext(IList<GroupAbsenceChangedEvent> value)
    {
      // OnNext returns without awaiting the queued task, and CancellationToken.None means the
      // history writes cannot be cancelled from here.
      DefaultTaskScheduler.StartNewAsync(async () => await this.OnNextAsync(value, CancellationToken.None), "observer pattern for group absences");
    }

    private async Task OnNextAsync(
      IList<GroupAbsenceChangedEvent> value,
      CancellationToken cancellationToken = default (CancellationToken))
    {
      if (value.Empty<GroupAbsenceChangedEvent>())
        return;
      using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
      {
        foreach (GroupAbsenceChangedEvent absenceChangedEvent in value)
        {
          // A service instance is resolved for each event, all from the same resolver scope.
          IChangeHistoryForGroupAbsencesCore service = dependencyResolver.Resolve<IChangeHistoryForGroupAbsencesCore>();
          switch (absenceChangedEvent.ChangedEvent)
          {
            case ChangedEventType.Added:
              // A creation has no previous state, so the old absence is null; the deletion case
              // below mirrors this with a null new absence.
              await service.CreateChangeHistoryEntryForGroupAbsencesAsync(GroupAbsenceChangeType.Create, (GroupAbsenceDto) null, absenceChangedEvent.Dto, cancellationToken);
              break;
            case ChangedEventType.Edited:
              await service.CreateChangeHistoryEntryForGroupAbsencesAsync(GroupAbsenceChangeType.Edit, absenceChangedEvent.OldDto, absenceChangedEvent.Dto, cancellationToken);
              break;
            case ChangedEventType.Deleted:
              await service.CreateChangeHistoryEntryForGroupAbsencesAsync(GroupAbsenceChangeType.Delete, absenceChangedEvent.Dto, (GroupAbsenceDto) null, cancellationToken);
              break;
            case ChangedEventType.Truncate:
            case ChangedEventType.Unknown:
              // Truncate and Unknown are rejected as invalid for group absences; the throw ends
              // the loop, so later events in the batch get no history entry.
              throw new ArgumentException("Changed event not possible as GroupAbsenceChangedEvent: " + absenceChangedEvent.ChangedEvent.ToString());
            default:
              throw new NotSupportedException("Not implemented for changed event: " + absenceChangedEvent.ChangedEvent.ToString());
          }
        }
      }
    }
  }
}
