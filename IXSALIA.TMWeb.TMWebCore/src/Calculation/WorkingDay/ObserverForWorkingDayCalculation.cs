/*
 * Listens for batches of changed time bookings and of changed staff working days, reduces each
 * batch to a set of staff ids and one date frame, recalculates the evaluated working days for that
 * frame, and publishes the results to its own subscribers. Each incoming OnNext starts its work on
 * DefaultTaskScheduler and returns at once without awaiting it, so the sender neither waits for
 * nor sees the outcome. Both input paths end in CalculateWorkingDaysAsync, which resolves the
 * calculation core, fetches the results and hands them to InformObservers. Subscribers live in one
 * list that is shared with the Unsubscriber objects returned by Subscribe.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Calculation.WorkingDay
{
    public class ObserverForWorkingDayCalculation :
        IObserver<IList<TimeBookingChangedEvent>>,
        IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>,
        ITMWebObservable<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>
    {
        /// <summary>
        /// Shared by reference with every Unsubscriber handed out, so disposing one removes its
        /// observer from this same list that InformObservers walks.
        /// </summary>
        private readonly List<IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>> observers = new();

        void IObserver<IList<TimeBookingChangedEvent>>.OnCompleted() { }
        void IObserver<IList<TimeBookingChangedEvent>>.OnError(Exception error) { }
        void IObserver<IList<TimeBookingChangedEvent>>.OnNext(IList<TimeBookingChangedEvent> value)
        {
            // The returned task is discarded, and OnNextAsync gets the default token, so this
            // handling cannot be cancelled from here.
            _ = DefaultTaskScheduler.StartNewAsync(async () =>
            {
                await OnNextAsync(value);
                return;
            },
            "async handler for observer pattern of changed time bookings");
        }

        private async Task OnNextAsync(IList<TimeBookingChangedEvent> value, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(value);
            if (value.Empty())
            {
                return;
            }
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                IContractAnalysisCore contractAnalysisCore = resolver.Resolve<IContractAnalysisCore>();
                IList<long> idsOfRelevantStaff = new List<long>();
                IList<Date> relevantWorkingDays = new List<Date>();

                // Each event's working day is looked up through the contract analysis core for the
                // staff member who owns the booking.
                foreach (IGrouping<long, TimeBookingChangedEvent> grouping in value.GroupBy(x => x.Dto.Staff.Id))
                {
                    long staffId = grouping.Key;
                    foreach (TimeBookingChangedEvent changedEvent in grouping)
                    {
                        Date? workingDayOfTimestamp = await contractAnalysisCore.GetWorkingDayOfTimestampAsync(staffId, changedEvent.Dto.CalculationTimestamp.DateTime, cancellationToken);
                        // A null working day means the timestamp maps to no working day, and the
                        // event then adds nothing to the lists.
                        if (workingDayOfTimestamp != null)
                        {
                            idsOfRelevantStaff.Add(staffId);
                            relevantWorkingDays.Add(workingDayOfTimestamp.Value);
                        }
                        if (changedEvent.ChangedEvent == ChangedEventType.Edited)
                        {
                            // the previous working day of an edited booking is affected as well
                            Date? oldWorkingDayOfTimestamp = await contractAnalysisCore.GetWorkingDayOfTimestampAsync(staffId, changedEvent.OldDto.CalculationTimestamp.DateTime, cancellationToken);
                            // An edit can move a booking to another working day, so the old day is
                            // added as well and both get recalculated.
                            if (oldWorkingDayOfTimestamp != null)
                            {
                                idsOfRelevantStaff.Add(staffId);
                                relevantWorkingDays.Add(oldWorkingDayOfTimestamp.Value);
                            }
                        }
                    }
                }
                // The two lists grow in step, so Min and Max below never run on an empty list.
                // Example: staff 5 with changes on the 3rd and 10th and staff 7 with a change on
                // the 6th give staff {5, 7} and a frame from the 3rd to the 10th, so both staff
                // get every day in that frame recalculated, not only the changed days.
                if (idsOfRelevantStaff.Any())
                {
                    DateFrame dateFrame = new (relevantWorkingDays.Min(), relevantWorkingDays.Max());
                    // Distinct is needed because a staff id is added once per matching day and can
                    // repeat.
                    await CalculateWorkingDaysAsync(idsOfRelevantStaff.Distinct(), dateFrame, cancellationToken);
                }
            }
        }

        void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnCompleted() { }
        void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnError(Exception error) { }
        void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnNext(IEnumerable<ChangedWorkingDayOfStaffEvent> value)
        {
            _ = DefaultTaskScheduler.StartNewAsync(async () =>
            {
                await OnNextAsync(value);
                return;
            },
            "async handler for observer pattern of changed working days");
        }

        private async Task OnNextAsync(IEnumerable<ChangedWorkingDayOfStaffEvent> value, CancellationToken cancellationToken = default)
        {
            if (value.Empty())
            {
                return;
            }
            // Only changes that have a current working day are considered
            IEnumerable<ChangedWorkingDayOfStaffEvent> relevantValues = value.Where(x => x.CurrentWorkingDay.HasValue).ToList();
            if (relevantValues.Empty())
            {
                return;
            }

            IEnumerable<long> idsOfInvolvedStaff = relevantValues.Select(x => x.StaffId).Distinct().ToList();
            // Reading .Value is valid because relevantValues keeps only entries whose
            // CurrentWorkingDay has a value; as above, the frame spans every staff member's days
            // together.
            IDateFrame workingDays = new DateFrame(relevantValues.Min(x => x.CurrentWorkingDay.Value), relevantValues.Max(x => x.CurrentWorkingDay.Value));
            await CalculateWorkingDaysAsync(idsOfInvolvedStaff, workingDays, cancellationToken);
        }

        /// <summary>
        /// Subscribes many observers at once.
        /// </summary>
        /// <param name="observers">The observers.</param>
        public void SubscribeMany(params IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>[] observers)
        {
            foreach (IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>> observer in observers)
            {
                Subscribe(observer);
            }
        }

        /// <summary>
        /// Subscribes a new observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        public IDisposable Subscribe(IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>> observer)
        {
            // Subscribing the same observer twice keeps a single entry, yet a new Unsubscriber is
            // still returned each time.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }
            return new Unsubscriber<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>(observers, observer);
        }

        private void InformObservers(IEnumerable<EvaluatedWorkingDayDto> calculatedEvaluatedWorkingDays)
        {
            // ToList builds the events once, so every observer receives the same list instead of
            // re-running the projection.
            IEnumerable<CalculatedEvaluatedWorkingDayEvent> calculatedEvaluatedWorkingDayEvents = calculatedEvaluatedWorkingDays.Select(x =>
                                                                                                  new CalculatedEvaluatedWorkingDayEvent(x)).ToList();
            foreach (IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>> observer in observers)
            {
                // Each observer is called on its own task and none are awaited, so InformObservers
                // returns before they run and their order is not fixed.
                _ = DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(calculatedEvaluatedWorkingDayEvents);
                    return;
                },
                "observer pattern for calculated working days");
            }
        }

        private async Task CalculateWorkingDaysAsync(IEnumerable<long> idsOfInvolvedStaff, IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(idsOfInvolvedStaff, workingDays);

            // An empty staff set ends the call before any resolver is created or any calculation
            // is requested.
            if (idsOfInvolvedStaff.Empty())
            {
                return;
            }
            // The resolver is disposed when the block ends, so the resolved core is only used
            // inside it, including the awaited call.
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                IWorkingDayCalculationCompositionCore workingDayCalculationCore = resolver.Resolve<IWorkingDayCalculationCompositionCore>();
                IEnumerable<EvaluatedWorkingDayDto> overallResult = await workingDayCalculationCore.GetEvaluatedWorkingDaysAsync(idsOfInvolvedStaff, workingDays, null, false, cancellationToken);
                // All results for the involved staff and frame are published together as one
                // batch.
                InformObservers(overallResult);
            }
        }
    }
}
