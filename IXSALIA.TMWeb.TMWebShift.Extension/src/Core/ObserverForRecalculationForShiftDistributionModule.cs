/*
 * Decides, from batches of change events in shift scheduling, which staff need their time balances
 * and leave information recalculated and from which date. It handles seven event types: shift
 * schedules, group assignments, shift groups, sequence definitions, sequence definition settings,
 * daily shift schedules and daily work schedules. Six of the handlers pass the batch to a
 * background task, filter it through a per-type IsChangeRelevant switch, and resolve core services
 * inside a disposed resolver scope. They then collect the earliest affected date for each staff id
 * and finally start both recalculations through ObserverForRecalculation. The group assignment
 * handler runs synchronously and starts only the time-balance recalculation. OnCompleted and
 * OnError do nothing.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCore;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.AssignmentInfo;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
    /// <summary>
    /// Responsible for starting recalculations of time balances and leave information when a recalculation becomes necessary.
    /// </summary>
    public class ObserverForRecalculationForShiftDistributionModule
        : IObserver<IEnumerable<ShiftScheduleChangedEvent>>,
          IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>>,
          IObserver<IEnumerable<ShiftGroupChangedEvent>>,
          IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>,
          IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>,
          IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>,
          IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>
    {
        #region IObserver<IEnumerable<ShiftScheduleChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<ShiftScheduleChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<ShiftScheduleChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<ShiftScheduleChangedEvent>>.OnNext(IEnumerable<ShiftScheduleChangedEvent> changedEvents)
        {
            // Hands the batch to a background task so the publisher does not wait for the awaited
            // lookups below. The returned task is not kept, so OnNext returns without knowing
            // whether recalculation was started or failed. No cancellation token is passed, so
            // OnNextAsync runs with the default token.
            DefaultTaskScheduler.StartNewAsync(
                function: async () => await OnNextAsync(changedEvents),
                description: "async handler for observer pattern of changed shift schedule"
            );
        }

        /// <summary>
        /// Collects the staff assigned to newly added shift schedules, each with the earliest date
        /// they are assigned from, and starts recalculation for them.
        /// </summary>
        private async Task OnNextAsync(
            IEnumerable<ShiftScheduleChangedEvent> changedEvents,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null or empty batch has nothing to recalculate, so both recalculation calls are
            // skipped.
            if ((changedEvents == null) ||
                (changedEvents.Empty()))
            {
                return;
            }

            // ToList evaluates the filter once, so IsChangeRelevant runs a single time per event
            // and the emptiness check and loop do not re-enumerate the source. Only Added events
            // pass, and an unknown event type throws here and ends the whole batch.
            var changedDtos = changedEvents
                .Where(changedEvent => IsChangeRelevant(changedEvent))
                .ToList();

            if (changedDtos.Empty())
            {
                return;
            }

            // Maps staff id to the earliest date from which that staff member must be
            // recalculated. It is merged across every relevant event in the batch, so each staff
            // id appears once.
            IDictionary<long, Date> recalculationSettings = new Dictionary<long, Date>();

            // The resolver is disposed when the using block ends, so the resolved core services
            // are only used inside it. The recalculation calls after the block need only the
            // collected dictionary.
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                var shiftScheduleCore = resolver
                    .Resolve<IShiftScheduleCore>();

                foreach (var changedEvent in changedDtos)
                {
                    ShiftScheduleDto dto = changedEvent.Dto;

                    // One awaited lookup per relevant event. Unlike the other async handlers,
                    // events are not grouped by id first, so two events for the same schedule
                    // cause two lookups, and the merge below still gives the same result.
                    ShiftScheduleAssignmentInfoDto assignmentInfo = await shiftScheduleCore
                        .GetShiftScheduleAssignmentInfoAsync(dto.Id, cancellationToken: cancellationToken);

                    // Builds staff id to earliest AssignedFrom for this schedule. GroupBy plus
                    // First gives one entry per staff id, so ToDictionary cannot meet a duplicate
                    // key. The element selector rescans all assigned staff of that id and takes
                    // the smallest AssignedFrom. Example: (staff 5, day 20), (staff 5, day 10),
                    // (staff 7, day 30) gives {5: day 10, 7: day 30}.
                    foreach (var staffAndDate in assignmentInfo
                        .AssignedStaff
                        .GroupBy(assignedStaff => assignedStaff.StaffId)
                        .Select(group => group.First())
                        .ToDictionary(
                            keySelector: assignedStaff => assignedStaff.StaffId,
                            elementSelector: assignedStaff => assignmentInfo
                                .AssignedStaff
                                .Where(x => x.StaffId == assignedStaff.StaffId)
                                .OrderBy(x => x.AssignedFrom)
                                .FirstOrDefault()
                                .AssignedFrom
                        ))
                    {
                        // for each staff take the first (minimum) date
                        if (recalculationSettings.TryGetValue(
                            key: staffAndDate.Key,
                            value: out Date startRecalculationAt))
                        {
                            // Keeps the earlier of the stored date and the new one, so a staff
                            // member affected by several events is recalculated from the earliest.
                            // Example: stored day 15, new day 9, kept day 9.
                            recalculationSettings[staffAndDate.Key] = startRecalculationAt.Min(staffAndDate.Value);
                        }
                        else
                        {
                            // First time this staff id is met in the batch, so its date is stored
                            // as it is.
                            recalculationSettings[staffAndDate.Key] = staffAndDate.Value;
                        }
                    }
                }
            }

            // When the added schedules have no assigned staff, the dictionary stays empty and
            // neither recalculation is started.
            if (recalculationSettings.Any())
            {
                // Time balances are recalculated per staff member, each from their own earliest
                // date in the dictionary.
                ObserverForRecalculation
                    .StartRecalculationOfTimeBalances(recalculationSettings);

                // Leave information uses one year for all collected staff: the smallest year among
                // every collected date. Example: staff A from a date in year Y and staff B from a
                // date in year Y+1 both get leave recalculated from year Y.
                ObserverForRecalculation
                    .StartRecalculationOfLeaveInformation(
                        staffIds: recalculationSettings.Keys,
                        year: recalculationSettings.Values.Min(x => x.Year).ToYear()
                    );
            }
        }

        /// <summary>
        /// Only adding a shift schedule triggers recalculation. Edits and deletions are ignored,
        /// and any other event type, StructureChanged included, reaches the default and throws.
        /// </summary>
        private static bool IsChangeRelevant(ShiftScheduleChangedEvent changedEvent)
        {
            switch (changedEvent.ChangedEvent)
            {
                case ChangedEventType.Edited:
                    return false;

                case ChangedEventType.Added:
                    return true;

                case ChangedEventType.Deleted:
                    return false;

                default:
                    throw new NotImplementedException($"not implemented for {changedEvent.ChangedEvent}");
            }
        }

        #endregion

        #region IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>>.OnNext(IEnumerable<ShiftGroupAssignmentChangedEvent> value)
        {
            // This handler does its work on the caller's thread and does not use the resolver. A
            // null or empty batch returns at once.
            if (value == null ||
                value.Empty())
            {
                return;
            }

            // Staff ids come from the new Dto of each event, so every event here needs a non-null
            // Dto with a Staff. Distinct drops repeats when one staff member has several changed
            // assignments.
            var staffIds = value
                .Select(changedEvent => changedEvent.Dto.Staff.Id)
                .Distinct()
                .ToList();

            // The start date is the earliest StartOfAssignment across both new and old
            // assignments, so moving an assignment's start later still recalculates from its old
            // start. Null Dtos or OldDtos are dropped before taking the minimum. Example: new
            // start day 20, old start day 12, recalculation from day 12.
            Date startRecalculationAt = value
                .Select(changedEvent => changedEvent.Dto)
                .Concat(value.Select(x => x.OldDto))
                .Where(shiftGroupAssignmentDto => shiftGroupAssignmentDto != null)
                .Select(shiftGroupAssignmentDto => shiftGroupAssignmentDto.StartOfAssignment)
                .Min();

            // Every staff id in the batch shares this single start date, unlike the per-staff
            // dictionary of the other handlers. Leave information is not recalculated here.
            ObserverForRecalculation
                .StartRecalculationOfTimeBalances(
                    staffIds: staffIds,
                    firstDayOfChanges: startRecalculationAt
                );
        }

        #endregion

        #region IObserver<IEnumerable<ShiftGroupChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<ShiftGroupChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<ShiftGroupChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<ShiftGroupChangedEvent>>.OnNext(IEnumerable<ShiftGroupChangedEvent> changedEvents)
        {
            // Same background hand-off as the shift schedule handler, this time for shift group
            // changes.
            DefaultTaskScheduler.StartNewAsync(
                function: async () => await OnNextAsync(changedEvents),
                description: "async handler for observer pattern of changed shift groups"
            );
        }

        /// <summary>
        /// For each relevant shift group change, collects the staff assigned to that group with
        /// their first assignment date, then starts both recalculations.
        /// </summary>
        private async Task OnNextAsync(
            IEnumerable<ShiftGroupChangedEvent> changedEvents,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if ((changedEvents == null) ||
                (changedEvents.Empty()))
            {
                return;
            }

            // Evaluated once through ToList. Edited and Deleted events can pass, and Edited also
            // reads OldDto in the filter.
            var relevantEvents = changedEvents
                .Where(changedEvent => IsChangeRelevant(changedEvent))
                .ToList();

            if (relevantEvents.Empty())
            {
                return;
            }

            IDictionary<long, Date> recalculationSettings = new Dictionary<long, Date>();

            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                var shiftGroupAssignmentCore = resolver
                    .Resolve<IShiftGroupAssignmentCore>();

                // ToLookup groups the events by group id, so each group is queried only once even
                // if several events in the batch name it. The first event of each group supplies
                // the schedule id and group id.
                foreach (var changedEvent in relevantEvents.ToLookup(changedEvent => changedEvent.Dto.Id))
                {
                    GetShiftGroupDto dto = changedEvent.First().Dto;

                    // Returns staff id mapped to the first date that staff member was assigned to
                    // this group within the schedule. The result is merged into the dictionary
                    // below with the same keep-the-minimum rule.
                    var staffAndDates = await shiftGroupAssignmentCore
                        .GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
                            shiftScheduleId: dto.ShiftScheduleId,
                            shiftGroupId: dto.Id,
                            cancellationToken: cancellationToken
                        );

                    foreach (var staffAndDate in staffAndDates)
                    {
                        // for each staff take the first (minimum) date
                        if (recalculationSettings.TryGetValue(
                            key: staffAndDate.Key,
                            value: out Date startRecalculationAt))
                        {
                            recalculationSettings[staffAndDate.Key] = startRecalculationAt.Min(staffAndDate.Value);
                        }
                        else
                        {
                            recalculationSettings[staffAndDate.Key] = staffAndDate.Value;
                        }
                    }
                }
            }

            // Started only when at least one staff member is assigned to an affected group. Time
            // balances use per-staff dates and leave information uses the earliest year.
            if (recalculationSettings.Any())
            {
                ObserverForRecalculation
                    .StartRecalculationOfTimeBalances(recalculationSettings);

                ObserverForRecalculation
                    .StartRecalculationOfLeaveInformation(
                        staffIds: recalculationSettings.Keys,
                        year: recalculationSettings.Values.Min(x => x.Year).ToYear()
                    );
            }
        }

        /// <summary>
        /// An edit counts only when the sequence start date or the assigned sequence definition
        /// changed. The ?. comparison treats a group that lost or gained its definition (null on
        /// one side) as changed. Deleted groups always count, and added groups or structure changes
        /// do not.
        /// </summary>
        private static bool IsChangeRelevant(ShiftGroupChangedEvent changedEvent)
        {
            switch (changedEvent.ChangedEvent)
            {
                case ChangedEventType.Edited:

                    // the assigned ShiftSequenceDefinition to the group or the start date of distribution has changed
                    return (changedEvent.Dto.SequenceStartDate != changedEvent.OldDto.SequenceStartDate) ||
                           (changedEvent.Dto.ShiftSequenceDefinition?.Id != changedEvent.OldDto.ShiftSequenceDefinition?.Id);

                case ChangedEventType.Added:
                    return false;

                case ChangedEventType.Deleted:
                    return true;

                case ChangedEventType.StructureChanged:
                    return false;

                default:
                    throw new NotImplementedException($"not implemented for {changedEvent.ChangedEvent}");
            }
        }

        #endregion

        #region IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>.OnNext(IEnumerable<ShiftSequenceDefinitionChangedEvent> changedEvents)
        {
            DefaultTaskScheduler.StartNewAsync(
                function: async () => await OnNextAsync(changedEvents),
                description: "async handler for observer pattern of changed shift sequence definitions"
            );
        }

        /// <summary>
        /// For edited sequence definitions, follows definition to the groups that use it, then to
        /// the staff assigned to those groups, and starts recalculation from each staff member's
        /// first assignment date.
        /// </summary>
        private async Task OnNextAsync(
            IEnumerable<ShiftSequenceDefinitionChangedEvent> changedEvents,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if ((changedEvents == null) ||
                (changedEvents.Empty()))
            {
                return;
            }

            var relevantEvents = changedEvents
                .Where(changedEvent => IsChangeRelevant(changedEvent))
                .ToList();

            if (relevantEvents.Empty())
            {
                return;
            }

            IDictionary<long, Date> recalculationSettings = new Dictionary<long, Date>();

            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                var shiftGroupAssignmentCore = resolver
                    .Resolve<IShiftGroupAssignmentCore>();

                var shiftSequenceDefinitionCore = resolver
                    .Resolve<IShiftSequenceDefinitionCore>();

                // Grouping by definition id means repeated events for one definition cost one pair
                // of lookups. The first Dto supplies the schedule id and definition id.
                foreach (var changedEvent in relevantEvents.ToLookup(changedEvent => changedEvent.Dto.Id))
                {
                    ShiftSequenceDefinitionDto shiftSequenceDefinition = changedEvent.First().Dto;

                    // Finds, within the definition's own schedule, the ids of the groups that use
                    // this definition.
                    var staffGroupIds = await shiftSequenceDefinitionCore
                        .GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(
                            shiftScheduleId: shiftSequenceDefinition.ShiftScheduleId,
                            idOfShiftSequenceDefinition: shiftSequenceDefinition.Id,
                            cancellationToken: cancellationToken
                        );

                    // Group-list overload: gives staff id mapped to first assignment date across
                    // all those groups. It is merged like the single-group case.
                    var staffAndDates = await shiftGroupAssignmentCore
                        .GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
                            shiftScheduleId: shiftSequenceDefinition.ShiftScheduleId,
                            shiftGroupIds: staffGroupIds,
                            cancellationToken: cancellationToken
                        );

                    foreach (var staffAndDate in staffAndDates)
                    {
                        // for each staff take the first (minimum) date
                        if (recalculationSettings.TryGetValue(
                            key: staffAndDate.Key,
                            value: out Date startRecalculationAt))
                        {
                            recalculationSettings[staffAndDate.Key] = startRecalculationAt.Min(staffAndDate.Value);
                        }
                        else
                        {
                            recalculationSettings[staffAndDate.Key] = staffAndDate.Value;
                        }
                    }
                }
            }

            // Both recalculations are started for every staff member reached through groups using
            // the changed definitions.
            if (recalculationSettings.Any())
            {
                ObserverForRecalculation
                    .StartRecalculationOfTimeBalances(recalculationSettings);

                ObserverForRecalculation
                    .StartRecalculationOfLeaveInformation(
                        staffIds: recalculationSettings.Keys,
                        year: recalculationSettings.Values.Min(x => x.Year).ToYear()
                    );
            }
        }

        /// <summary>
        /// Only edits can be relevant. An edit counts when the definition is or was used by a group
        /// and its sequence of daily shift schedules differs between old and new. Added, Deleted
        /// and StructureChanged never trigger here.
        /// </summary>
        private static bool IsChangeRelevant(ShiftSequenceDefinitionChangedEvent changedEvent)
        {
            switch (changedEvent.ChangedEvent)
            {
                case ChangedEventType.Edited:

                    // Unused both before and after the edit, so no group, and therefore no staff
                    // member, can depend on it.
                    if (!changedEvent.Dto.IsAssignedToAnyGroup && !changedEvent.OldDto.IsAssignedToAnyGroup)
                    {
                        return false;
                    }

                    // Different lengths mean a position was added or removed, so the sequence
                    // changed without comparing items.
                    if (changedEvent.Dto.ShiftSequence.Count() != changedEvent.OldDto.ShiftSequence.Count())
                    {
                        return true;
                    }

                    // Same length: each new item is matched to the old one by its Position value,
                    // not by its place in the enumeration. Example: new {1: A, 2: B} and old {1:
                    // A, 2: C} differ at position 2, so the edit is relevant.
                    foreach (var item in changedEvent.Dto.ShiftSequence)
                    {
                        var oldItem = changedEvent.OldDto.ShiftSequence
                            .FirstOrDefault(x => x.Position == item.Position);
                        // A position present now but absent before, for example after positions
                        // were renumbered, counts as a change.
                        if (oldItem == null)
                        {
                            return true;
                        }

                        // Same position pointing at a different daily shift schedule.
                        if (oldItem.DailyShiftScheduleId != item.DailyShiftScheduleId)
                        {
                            return true;
                        }
                    }
                    // Every position maps to the same daily shift schedule as before, so the edit
                    // is treated as irrelevant.
                    return false;

                case ChangedEventType.Added:
                    return false;

                case ChangedEventType.Deleted:
                    return false;

                case ChangedEventType.StructureChanged:
                    return false;

                default:
                    throw new NotImplementedException($"not implemented for {changedEvent.ChangedEvent}");
            }
        }

        #endregion

        #region IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>.OnNext(IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent> changedEvents)
        {
            // Same background hand-off, here for sequence definition settings.
            DefaultTaskScheduler.StartNewAsync(
                function: async () => await OnNextAsync(changedEvents),
                description: "async handler for observer pattern of a changed shift sequence definition setting"
            );
        }

        /// <summary>
        /// A settings change is handled at the level of the whole shift schedule. Every group in
        /// the schedule that has a sequence definition is considered, not only specific groups.
        /// </summary>
        private async Task OnNextAsync(
            IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent> changedEvents,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if ((changedEvents == null) ||
                (changedEvents.Empty()))
            {
                return;
            }

            var relevantEvents = changedEvents
                .Where(changedEvent => IsChangeRelevant(changedEvent))
                .ToList();

            if (relevantEvents.Empty())
            {
                return;
            }

            IDictionary<long, Date> recalculationSettings = new Dictionary<long, Date>();

            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                var shiftGroupAssignmentCore = resolver
                    .Resolve<IShiftGroupAssignmentCore>();

                var shiftGroupCore = resolver
                    .Resolve<IShiftGroupCore>();

                // Events are not grouped by id here, so each relevant event repeats the group and
                // assignment lookups. The merge keeps the result the same.
                foreach (var changedEvent in relevantEvents)
                {
                    GetShiftSequenceDefinitionSettingsDto shiftSequenceDefinitionSettings = changedEvent.Dto;

                    // Loads all groups of the schedule and keeps only those with a
                    // ShiftSequenceDefinition. Their ids are the only ones passed to the
                    // assignment query.
                    var groupIds = (await shiftGroupCore
                        .GetShiftGroupsAsync(
                            shiftScheduleId: shiftSequenceDefinitionSettings.ShiftScheduleId,
                            cancellationToken: cancellationToken
                        ))
                        .Where(x => x.ShiftSequenceDefinition != null)
                        .Select(x => x.Id)
                        .ToList();

                    var staffAndDates = await shiftGroupAssignmentCore
                        .GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
                            shiftScheduleId: shiftSequenceDefinitionSettings.ShiftScheduleId,
                            shiftGroupIds: groupIds,
                            cancellationToken: cancellationToken
                        );

                    foreach (var staffAndDate in staffAndDates)
                    {
                        // for each staff take the first (minimum) date
                        if (recalculationSettings.TryGetValue(
                            key: staffAndDate.Key,
                            value: out Date startRecalculationAt))
                        {
                            recalculationSettings[staffAndDate.Key] = startRecalculationAt.Min(staffAndDate.Value);
                        }
                        else
                        {
                            recalculationSettings[staffAndDate.Key] = staffAndDate.Value;
                        }
                    }
                }
            }

            // Both recalculations cover the staff of every sequenced group in the affected
            // schedules.
            if (recalculationSettings.Any())
            {
                ObserverForRecalculation
                    .StartRecalculationOfTimeBalances(recalculationSettings);

                ObserverForRecalculation
                    .StartRecalculationOfLeaveInformation(
                        staffIds: recalculationSettings.Keys,
                        year: recalculationSettings.Values.Min(x => x.Year).ToYear()
                    );
            }
        }

        /// <summary>
        /// Only edits of the settings trigger recalculation. Added, Deleted and StructureChanged do
        /// not, and unknown types throw.
        /// </summary>
        private static bool IsChangeRelevant(ShiftSequenceDefinitionSettingsChangedEvent changedEvent)
        {
            switch (changedEvent.ChangedEvent)
            {
                case ChangedEventType.Edited:
                    return true;

                case ChangedEventType.Added:
                    return false;

                case ChangedEventType.Deleted:
                    return false;

                case ChangedEventType.StructureChanged:
                    return false;

                default:
                    throw new NotImplementedException($"not implemented for {changedEvent.ChangedEvent}");
            }
        }

        #endregion

        #region IObserver<IEnumerable<DailyShiftScheduleChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>.OnNext(IEnumerable<DailyShiftScheduleChangedEvent> changedEvents)
        {
            // Same background hand-off, here for daily shift schedules.
            DefaultTaskScheduler.StartNewAsync(
                function: async () => await OnNextAsync(changedEvents),
                description: "async handler for observer pattern of changed daily shift schedules"
            );
        }

        /// <summary>
        /// For relevant daily shift schedule changes, follows schedule to the groups using it, then
        /// to their assigned staff, and starts recalculation from each staff member's first
        /// assignment date.
        /// </summary>
        private async Task OnNextAsync(
            IEnumerable<DailyShiftScheduleChangedEvent> changedEvents,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if ((changedEvents == null) ||
                (changedEvents.Empty()))
            {
                return;
            }

            var relevantEvents = changedEvents
                .Where(changedEvent => IsChangeRelevant(changedEvent))
                .ToList();

            if (relevantEvents.Empty())
            {
                return;
            }

            IDictionary<long, Date> recalculationSettings = new Dictionary<long, Date>();

            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                var shiftGroupAssignmentCore = resolver
                    .Resolve<IShiftGroupAssignmentCore>();

                var shiftScheduleCore = resolver
                    .Resolve<IShiftScheduleCore>();

                // Grouping by daily shift schedule id avoids repeated lookups when the batch holds
                // several events for the same one.
                foreach (var changedEvent in relevantEvents.ToLookup(changedEvent => changedEvent.Dto.Id))
                {
                    DailyShiftScheduleDto dailyShiftSchedule = changedEvent.First().Dto;

                    // Finds, within the owning shift schedule, the ids of the groups using this
                    // daily shift schedule.
                    var staffGroupIds = await shiftScheduleCore
                        .GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(
                            shiftScheduleId: dailyShiftSchedule.ShiftScheduleId,
                            idOfDailyShiftSchedule: dailyShiftSchedule.Id,
                            cancellationToken: cancellationToken
                        );

                    var staffAndDates = await shiftGroupAssignmentCore
                        .GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
                            shiftScheduleId: dailyShiftSchedule.ShiftScheduleId,
                            shiftGroupIds: staffGroupIds,
                            cancellationToken: cancellationToken
                        );

                    foreach (var staffAndDate in staffAndDates)
                    {
                        // for each staff take the first (minimum) date
                        if (recalculationSettings.TryGetValue(
                            key: staffAndDate.Key,
                            value: out Date startRecalculationAt))
                        {
                            recalculationSettings[staffAndDate.Key] = startRecalculationAt.Min(staffAndDate.Value);
                        }
                        else
                        {
                            recalculationSettings[staffAndDate.Key] = staffAndDate.Value;
                        }
                    }
                }
            }

            // Started only when the affected groups have assigned staff.
            if (recalculationSettings.Any())
            {
                ObserverForRecalculation
                    .StartRecalculationOfTimeBalances(recalculationSettings);

                ObserverForRecalculation
                    .StartRecalculationOfLeaveInformation(
                        staffIds: recalculationSettings.Keys,
                        year: recalculationSettings.Values.Min(x => x.Year).ToYear()
                    );
            }
        }

        /// <summary>
        /// Added always counts and Deleted never does. An edit counts when the completeness flag
        /// flips, or, for a schedule complete on both sides, when the booking time frame start or
        /// end or the linked daily work schedule changed. StructureChanged is not handled and
        /// throws.
        /// </summary>
        private static bool IsChangeRelevant(DailyShiftScheduleChangedEvent changedEvent)
        {
            switch (changedEvent.ChangedEvent)
            {
                case ChangedEventType.Edited:

                    // Incomplete both before and after, so no other field is compared.
                    if (!changedEvent.Dto.IsCompletelyConfigured && !changedEvent.OldDto.IsCompletelyConfigured)
                    {
                        return false;
                    }

                    // Became complete or stopped being complete. Past this check both sides are
                    // complete.
                    if (changedEvent.Dto.IsCompletelyConfigured != changedEvent.OldDto.IsCompletelyConfigured)
                    {
                        return true;
                    }

                    // Start or end of the booking time frame moved.
                    if ((changedEvent.Dto.BookingTimeFrame.Start != changedEvent.OldDto.BookingTimeFrame.Start) ||
                        (changedEvent.Dto.BookingTimeFrame.End != changedEvent.OldDto.BookingTimeFrame.End))
                    {
                        return true;
                    }

                    // The daily shift schedule now refers to a different daily work schedule.
                    if (changedEvent.Dto.DailyWorkScheduleId != changedEvent.OldDto.DailyWorkScheduleId)
                    {
                        return true;
                    }

                    // Complete on both sides with the same booking frame and work schedule, so the
                    // edit is treated as irrelevant.
                    return false;

                case ChangedEventType.Added:
                    return true;

                case ChangedEventType.Deleted:
                    return false;

                default:
                    throw new NotImplementedException($"not implemented for {changedEvent.ChangedEvent}");
            }
        }

        #endregion

        #region IObserver<IEnumerable<DailyWorkScheduleChangedEvent>> Members

        /// <see cref="IObserver{T}.OnCompleted()"/>
        void IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>.OnCompleted()
        {
        }

        /// <see cref="IObserver{T}.OnError(Exception)"/>
        void IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>.OnError(Exception error)
        {
        }

        /// <see cref="IObserver{T}.OnNext(T)"/>
        void IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>.OnNext(IEnumerable<DailyWorkScheduleChangedEvent> changedEvents)
        {
            // Same background hand-off, here for daily work schedules.
            DefaultTaskScheduler.StartNewAsync(
                function: async () => await OnNextAsync(changedEvents),
                description: "async handler for observer pattern of changed daily work schedules"
            );
        }

        /// <summary>
        /// For relevant daily work schedule changes, follows work schedule to the groups using it,
        /// then to their assigned staff, and starts recalculation from each staff member's first
        /// assignment date.
        /// </summary>
        private async Task OnNextAsync(
            IEnumerable<DailyWorkScheduleChangedEvent> changedEvents,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if ((changedEvents == null) ||
                (changedEvents.Empty()))
            {
                return;
            }

            var relevantEvents = changedEvents
                .Where(changedEvent => IsChangeRelevant(changedEvent))
                .ToList();

            if (relevantEvents.Empty())
            {
                return;
            }

            IDictionary<long, Date> recalculationSettings = new Dictionary<long, Date>();

            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                var shiftGroupAssignmentCore = resolver
                    .Resolve<IShiftGroupAssignmentCore>();

                var shiftScheduleCore = resolver
                    .Resolve<IShiftScheduleCore>();

                // The Id used as lookup key is read through the DailyWorkScheduleDto type, the
                // same view used for the query below. This keeps the grouping key and the queried
                // id the same value.
                foreach (var changedEvent in relevantEvents.ToLookup(changedEvent => ((IXSALIA.TMWeb.TMWebModel.Schedules.Day.DailyWorkScheduleDto)changedEvent.Dto).Id))
                {
                    // The Dto is held as DailyWorkScheduleOfShiftScheduleDto, which supplies the
                    // ShiftScheduleId used in both queries.
                    IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.DailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule =
                        changedEvent.First().Dto;

                    // Finds, within the owning shift schedule, the ids of the groups using this
                    // daily work schedule, identified by the same Id as the lookup key.
                    var staffGroupIds = await shiftScheduleCore
                        .GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(
                            shiftScheduleId: dailyWorkSchedule.ShiftScheduleId,
                            idOfDailyWorkSchedule: ((IXSALIA.TMWeb.TMWebModel.Schedules.Day.DailyWorkScheduleDto)dailyWorkSchedule).Id,
                            cancellationToken: cancellationToken
                        );

                    var staffAndDates = await shiftGroupAssignmentCore
                        .GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
                            shiftScheduleId: dailyWorkSchedule.ShiftScheduleId,
                            shiftGroupIds: staffGroupIds,
                            cancellationToken: cancellationToken
                        );

                    foreach (var staffAndDate in staffAndDates)
                    {
                        // for each staff take the first (minimum) date
                        if (recalculationSettings.TryGetValue(
                            key: staffAndDate.Key,
                            value: out Date startRecalculationAt))
                        {
                            recalculationSettings[staffAndDate.Key] = startRecalculationAt.Min(staffAndDate.Value);
                        }
                        else
                        {
                            recalculationSettings[staffAndDate.Key] = staffAndDate.Value;
                        }
                    }
                }
            }

            // Both recalculations cover every staff member reached through groups using the
            // changed daily work schedules.
            if (recalculationSettings.Any())
            {
                ObserverForRecalculation
                    .StartRecalculationOfTimeBalances(recalculationSettings);

                ObserverForRecalculation
                    .StartRecalculationOfLeaveInformation(
                        staffIds: recalculationSettings.Keys,
                        year: recalculationSettings.Values.Min(x => x.Year).ToYear()
                    );
            }
        }

        /// <summary>
        /// Edited and Added daily work schedules always trigger recalculation and Deleted ones
        /// never do. StructureChanged and other types throw in the background task.
        /// </summary>
        private static bool IsChangeRelevant(DailyWorkScheduleChangedEvent changedEvent)
        {
            switch (changedEvent.ChangedEvent)
            {
                case ChangedEventType.Edited:
                    return true;

                case ChangedEventType.Added:
                    return true;

                case ChangedEventType.Deleted:
                    return false;

                default:
                    throw new NotImplementedException($"not implemented for {changedEvent.ChangedEvent}");
            }
        }

        #endregion
    }
}
