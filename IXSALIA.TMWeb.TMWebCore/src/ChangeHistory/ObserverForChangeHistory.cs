/*
 * Turns batches of change events for time bookings, absence causes and staff absences into change
 * history entries. Each OnNext hands its batch to DefaultTaskScheduler and returns at once, so the
 * entries are written later in background work. That work opens a resolver of its own and resolves
 * the matching change history core. It maps each event to a change type with old and new values
 * and awaits the core one event after another, in list order. Recalculated and All events, and any
 * other kinds, produce no entry.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.Absence.AbsenceCause;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
    public class ObserverForChangeHistory : IObserver<IList<TimeBookingChangedEvent>>,
                                            IObserver<IList<AbsenceCauseChangedEvent>>,
                                            IObserver<IList<StaffAbsenceChangedEvent>>
    {
        #region OnNext,OnCompleted,... for TimeBookings

        /// <summary>
        /// Completion and errors from the event source are ignored; only OnNext leads to entries.
        /// </summary>
        void IObserver<IList<TimeBookingChangedEvent>>.OnCompleted()
        {
        }

        void IObserver<IList<TimeBookingChangedEvent>>.OnError(Exception error)
        {
        }

        /// <summary>
        /// Nothing here awaits the started task, so OnNext returns before any entry is written, and
        /// the batch list is read only when the background work runs.
        /// </summary>
        void IObserver<IList<TimeBookingChangedEvent>>.OnNext(IList<TimeBookingChangedEvent> value)
        {
            DefaultTaskScheduler.StartNewAsync(
                async () => { await OnNextAsync(value); },
                "observer pattern for time bookings");
        }

        /// <summary>
        /// Runs with the default token, which is never cancelled, since OnNext passes none.
        /// </summary>
        private async Task OnNextAsync(IList<TimeBookingChangedEvent> value,
                                       CancellationToken cancellationToken = default)
        {
            // An empty batch returns before any resolver is opened.
            if (value.Empty())
            {
                return;
            }

            // The resolver is disposed at the end of the batch, so cores taken from it must not
            // outlive this block. CurrentContextForChangeHistory falls back to the context stored
            // in the async flow when the instance resolved here has none set.
            using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
            {
                foreach (TimeBookingChangedEvent item in value)
                {
                    // Here a core is resolved for each event, whereas the staff absence handler
                    // resolves one core for the whole batch.
                    IChangeHistoryForBookingsCore currentCore =
                        dependencyResolver.Resolve<IChangeHistoryForBookingsCore>();

                    switch (item.ChangedEvent)
                    {
                        case ChangedEventType.Deleted:
                            // A deletion keeps the removed booking as the old value, with no new
                            // value.
                            await currentCore.CreateChangeHistoryEntryForTimeBookingAsync(
                                                 TimeBookingChangeType.Deleted,
                                                 item.Dto,
                                                 null,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Edited:
                            // An edit passes both versions; the core returns null without storing
                            // anything when it finds no change.
                            await currentCore.CreateChangeHistoryEntryForTimeBookingAsync(
                                                 TimeBookingChangeType.Edited,
                                                 item.OldDto,
                                                 item.Dto,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Added:
                            // Only additions marked as supplemented are recorded, as Supplemented
                            // with no old value. Other additions, and events without a Dto, leave
                            // no entry.
                            if (item.Dto?.IsSupplemented ?? false)
                            {
                                await currentCore.CreateChangeHistoryEntryForTimeBookingAsync(
                                                     TimeBookingChangeType.Supplemented,
                                                     null,
                                                     item.Dto,
                                                     cancellationToken)
                                                 .ConfigureAwait(false);
                            }
                            break;
                        // Because the switch is the loop's last statement, continue moves to the
                        // next event exactly as break would.
                        case ChangedEventType.Recalculated:
                            continue;
                        case ChangedEventType.All:
                            continue;
                        default:
                            continue;
                    }
                }
            }
        }

        #endregion // OnNext,OnCompleted,... for TimeBookings

        #region OnNext,OnCompleted,... for AbsenceCauses

        void IObserver<IList<AbsenceCauseChangedEvent>>.OnCompleted()
        {
        }

        void IObserver<IList<AbsenceCauseChangedEvent>>.OnError(Exception error)
        {
        }

        /// <summary>
        /// Uses the same background hand-off as for time bookings, with its own description text.
        /// </summary>
        void IObserver<IList<AbsenceCauseChangedEvent>>.OnNext(IList<AbsenceCauseChangedEvent> value)
        {
            DefaultTaskScheduler.StartNewAsync(
                async () => { await OnNextAsync(value); },
                "observer pattern for absence causes");
        }

        private async Task OnNextAsync(IList<AbsenceCauseChangedEvent> value,
                                       CancellationToken cancellationToken = default)
        {
            if (value.Empty())
            {
                return;
            }

            using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
            {
                foreach (AbsenceCauseChangedEvent item in value)
                {
                    IChangeHistoryForAbsenceCausesCore currentCore =
                        dependencyResolver.Resolve<IChangeHistoryForAbsenceCausesCore>();

                    switch (item.ChangedEvent)
                    {
                        // Absence causes record every addition as Create with no old value, unlike
                        // time bookings, where only supplemented additions count.
                        case ChangedEventType.Added:
                            await currentCore.CreateChangeHistoryEntryForAbsenceCauseAsync(
                                                 AbsenceCauseChangeType.Create,
                                                 null,
                                                 item.Dto,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Edited:
                            await currentCore.CreateChangeHistoryEntryForAbsenceCauseAsync(
                                                 AbsenceCauseChangeType.Edited,
                                                 item.OldDto,
                                                 item.Dto,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Deleted:
                            // A deletion keeps the removed cause as the old value.
                            await currentCore.CreateChangeHistoryEntryForAbsenceCauseAsync(
                                                 AbsenceCauseChangeType.Deleted,
                                                 item.Dto,
                                                 null,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Recalculated:
                            continue;
                        case ChangedEventType.All:
                            continue;
                        default:
                            continue;
                    }
                }
            }
        }

        #endregion // OnNext,OnCompleted,... for AbsenceCauses

        #region OnNext,OnCompleted,... for StaffAbsences

        void IObserver<IList<StaffAbsenceChangedEvent>>.OnCompleted()
        {
        }

        void IObserver<IList<StaffAbsenceChangedEvent>>.OnError(Exception error)
        {
        }

        void IObserver<IList<StaffAbsenceChangedEvent>>.OnNext(IList<StaffAbsenceChangedEvent> value)
        {
            DefaultTaskScheduler.StartNewAsync(
                async () => { await OnNextAsync(value); },
                "observer pattern for staff absences");
        }

        private async Task OnNextAsync(IList<StaffAbsenceChangedEvent> value,
                                       CancellationToken cancellationToken = default)
        {
            if (value.Empty())
            {
                return;
            }

            using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
            {
                // One core serves the whole batch, resolved once before the loop.
                IChangeHistoryForStaffAbsencesCore currentCore =
                    dependencyResolver.Resolve<IChangeHistoryForStaffAbsencesCore>();

                foreach (StaffAbsenceChangedEvent item in value)
                {
                    switch (item.ChangedEvent)
                    {
                        case ChangedEventType.Added:
                            // An addition becomes Create with a null old value. If the Dto is
                            // null, both values are null: the core then throws
                            // ArgumentNullException, and the remaining events of the batch are not
                            // processed.
                            await currentCore.CreateChangeHistoryEntryForStaffAbsencesAsync(
                                                 StaffAbsenceChangeType.Create,
                                                 null,
                                                 item.Dto,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Edited:
                            // An edit passes the previous and current absence; the core stores
                            // nothing when they compare equal, staff included.
                            await currentCore.CreateChangeHistoryEntryForStaffAbsencesAsync(
                                                 StaffAbsenceChangeType.Edit,
                                                 item.OldDto,
                                                 item.Dto,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        case ChangedEventType.Deleted:
                            // A deletion keeps the removed absence as the old value, with no new
                            // value.
                            await currentCore.CreateChangeHistoryEntryForStaffAbsencesAsync(
                                                 StaffAbsenceChangeType.Delete,
                                                 item.Dto,
                                                 null,
                                                 cancellationToken)
                                             .ConfigureAwait(false);
                            break;
                        // Recalculated, All and any other kinds move on to the next event without
                        // a call.
                        case ChangedEventType.Recalculated:
                            continue;
                        case ChangedEventType.All:
                            continue;
                        default:
                            continue;
                    }
                }
            }
        }

        #endregion // OnNext,OnCompleted,... for StaffAbsences
    }
}
