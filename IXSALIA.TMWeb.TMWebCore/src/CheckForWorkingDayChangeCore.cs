/*
 * Tracks, per active staff member, which working day is current at check time and tells subscribed
 * observers when it changes. CheckForChangedWorkingDaysAsync loads the active staff ids, gets
 * their working-day definitions for DateTime.Now, and compares each against a static cache keyed
 * by staff id. Any differing entries become events, update the cache, are logged, and are handed
 * to every observer on a scheduled task. The cache is static, so all instances share it, and the
 * first check of a staff id always yields an event because nothing is cached yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore {
    public class CheckForWorkingDayChangeCore : ICheckForWorkingDayChangeCore,
        ITMWebObservable<IEnumerable<ChangedWorkingDayOfStaffEvent>> {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CheckForWorkingDayChangeCore>();
        /// <summary>
        /// Last seen working day per staff id, where null means the definition was not valid. It is
        /// static, so it is shared by every instance, and it is only read or written while locked
        /// on itself.
        /// </summary>
        private static readonly IDictionary<long, Date?> currentWorkingDaysOfStaff =
            new Dictionary<long, Date?>();

        private readonly IContractAnalysisCore contractAnalysisCore;

        /// <summary>
        /// Per-instance observer list, which is also handed to each Unsubscriber so that it can
        /// remove its observer from this same list.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>> observers =
            new List<IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>>();

        private readonly IStaffCore staffCore;

        public CheckForWorkingDayChangeCore(IStaffCore staffCore, IContractAnalysisCore contractAnalysisCore) {
            this.staffCore = staffCore;
            this.contractAnalysisCore = contractAnalysisCore;
        }

        public void SubscribeMany(IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>[] observers) {
            foreach (IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>> observer in observers) {
                Subscribe(observer);
            }
        }

        /// <summary>
        /// The observer goes through CheckUtils.EnsureNotNull first. A repeated observer is not
        /// added a second time, but the caller still gets an Unsubscriber for it.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>> observer) {
            CheckUtils.EnsureNotNull(observer);
            if (!observers.Contains(observer)) {
                observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<ChangedWorkingDayOfStaffEvent>>(observers, observer);
        }

        private void InformObservers(IEnumerable<ChangedWorkingDayOfStaffEvent> events) {
            CheckUtils.EnsureNotNull(events);
            // An empty batch reaches no observer, so observers only see calls that found at least
            // one change.
            if (events.Empty()) {
                return;
            }

            foreach (IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>> observer in observers) {
                // Each observer gets OnNext on its own task, so the check does not wait for
                // observers. All observers receive the same events collection, and the order in
                // which they run is not fixed.
                DefaultTaskScheduler.StartNew(() => { observer.OnNext(events); },
                    "observer pattern for changed working day of staff");
            }
        }

        public async Task CheckForChangedWorkingDaysAsync(CancellationToken cancellationToken = new CancellationToken()) {
            IEnumerable<long> allActiveStaffIds = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            IEnumerable<WorkingDayDefinitionDto> currentWorkingDayDefinitionsOfAllStaff =
                await contractAnalysisCore.GetWorkingDayDefinitionsOfTimestampAsync(allActiveStaffIds, DateTime.Now,
                    cancellationToken);
            IEnumerable<ChangedWorkingDayOfStaffEvent> events =
                GetChangedWorkingDayOfStaffEvents(currentWorkingDayDefinitionsOfAllStaff);
            InformObservers(events);
        }

        /// <summary>
        /// Events whose working day is null are grouped but not logged. For example, events (1, D),
        /// (2, D), (3, null) give one debug line for D with "ids: 1, 2".
        /// </summary>
        private static void LogChangedWorkingDaysOfStaff(
            IEnumerable<ChangedWorkingDayOfStaffEvent> changedWorkingDayOfStaffEvents) {
            IEnumerable<IGrouping<Date?, ChangedWorkingDayOfStaffEvent>> groupsByWorkingDay =
                changedWorkingDayOfStaffEvents.GroupBy(x => x.CurrentWorkingDay);
            foreach (IGrouping<Date?, ChangedWorkingDayOfStaffEvent> groupByWorkingDay in groupsByWorkingDay) {
                Date? currentWorkingDay = groupByWorkingDay.Key;
                if (currentWorkingDay.HasValue) {
                    IEnumerable<long> staffIds = groupByWorkingDay.Select(x => x.StaffId).ToList();
                    string joinedStaffIds = string.Join(", ", staffIds);
                    logger.Debug(
                        $"new working day {currentWorkingDay} has begun for staff with ids: {joinedStaffIds}");
                }
            }
        }

        /// <summary>
        /// Synchronized locks this instance, and the shared cache is locked itself, so concurrent
        /// checks on any instance do not race when reading and writing the shared cache.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private IEnumerable<ChangedWorkingDayOfStaffEvent> GetChangedWorkingDayOfStaffEvents(
            IEnumerable<WorkingDayDefinitionDto> currentWorkingDayDefinitionsOfAllStaff) {
            CheckUtils.EnsureNotNull(currentWorkingDayDefinitionsOfAllStaff);
            IList<ChangedWorkingDayOfStaffEvent> changedWorkingDayOfStaffEvents =
                new List<ChangedWorkingDayOfStaffEvent>();
            // The lookup, compare and cache write happen as one step per staff id, so two
            // concurrent checks cannot both report the same change.
            lock (currentWorkingDaysOfStaff) {
                foreach (WorkingDayDefinitionDto currentWorkingDayDefinition in currentWorkingDayDefinitionsOfAllStaff) {
                    long staffId = currentWorkingDayDefinition.StaffId;
                    Date? currentWorkingDay = GetCurrentWorkingDayFromWorkingDayDefinition(currentWorkingDayDefinition);
                    bool hasValueForStaff = currentWorkingDaysOfStaff.TryGetValue(staffId, out Date? cachedWorkingDay);
                    // A missing entry or a different day gives an event. For example, with D1
                    // cached for staff 7 and D2 now current, an event is raised and D2 is cached,
                    // and a repeat call with D2 yields nothing. Null compared with null counts as
                    // unchanged.
                    if (!hasValueForStaff || currentWorkingDay != cachedWorkingDay) {
                        changedWorkingDayOfStaffEvents.Add(new ChangedWorkingDayOfStaffEvent {
                            StaffId = staffId,
                            CurrentWorkingDay = currentWorkingDay
                        });
                        currentWorkingDaysOfStaff[staffId] = currentWorkingDay;
                    }
                }
            }

            // Logging runs after the lock is released, on the local list only.
            LogChangedWorkingDaysOfStaff(changedWorkingDayOfStaffEvents);
            return changedWorkingDayOfStaffEvents;
        }

        /// <summary>
        /// A valid definition gives its Date, and an invalid one gives null, which the cache stores
        /// as "no working day".
        /// </summary>
        private Date? GetCurrentWorkingDayFromWorkingDayDefinition(
            WorkingDayDefinitionDto currentWorkingDayDefinitionOfCurrentStaff) {
            CheckUtils.EnsureNotNull(currentWorkingDayDefinitionOfCurrentStaff);
            Date? currentWorkingDay = currentWorkingDayDefinitionOfCurrentStaff.IsValid
                ? currentWorkingDayDefinitionOfCurrentStaff.Date
                : (Date?)null;
            return currentWorkingDay;
        }
    }
}
