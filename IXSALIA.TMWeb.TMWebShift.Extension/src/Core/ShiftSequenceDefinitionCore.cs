/*
 * Manages shift sequence definitions and the sequence settings of a shift schedule. Reads pass
 * straight to the shift schedule data accessor, while create, edit, delete and settings writes
 * first check rules and then notify subscribed observers. Edit, delete and settings writes are
 * gated by a manipulability result built in three steps: shift group ids are collected, the group
 * assignment core maps them to staff and first assignment dates, and the time account core turns
 * that map into the result. Two separate observer lists, one per event kind, are filled by
 * Subscribe and read when events are raised.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
    /// <summary>
    /// Implements the observable interface twice, once per event type, so Subscribe and
    /// SubscribeMany each exist in two overloads chosen by the observer's event type.
    /// </summary>
    public class ShiftSequenceDefinitionCore : IShiftSequenceDefinitionCore, ITMWebObservable<IEnumerable<ShiftSequenceDefinitionChangedEvent>>, ITMWebObservable<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>
    {
        #region fields

        private readonly IShiftScheduleDataAccessor shiftScheduleDataAccessor;
        private readonly IShiftGroupAssignmentCore shiftGroupAssignmentCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;

        /// <summary>
        /// Observers for definition changes. Subscribe keeps each observer at most once, and every
        /// observer in this list receives each event raised by create, edit or delete.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>> observersForChangedDefinitions =
            new List<IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>>();

        /// <summary>
        /// Observers for settings changes, kept apart from the definition observers so each kind
        /// only sees its own events.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>> observersForChangedDefinitionSettings =
            new List<IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>>();

        #endregion fields

        #region constructors

        public ShiftSequenceDefinitionCore(
            IShiftScheduleDataAccessor shiftScheduleDataAccessor,
            IShiftGroupAssignmentCore shiftGroupAssignmentCore,
            ITimeAccountManagementCore timeAccountManagementCore)
        {
            this.shiftScheduleDataAccessor = shiftScheduleDataAccessor;
            this.shiftGroupAssignmentCore = shiftGroupAssignmentCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
        }

        #endregion constructors

        public async Task<IEnumerable<ShiftSequenceDefinitionDto>> GetAllShiftSequenceDefinitionsAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return await this.shiftScheduleDataAccessor.GetAllShiftSequenceDefinitionsOfSingleAsync(shiftScheduleId, cancellationToken);
        }

        public async Task<ShiftSequenceDefinitionDto> GetShiftSequenceDefinitionAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default)
        {
            return await this.shiftScheduleDataAccessor.GetShiftSequenceDefinitionOfSingleAsync(shiftScheduleId, shiftSequenceDefinitionId, cancellationToken);
        }

        public async Task<ShiftSequenceDefinitionDto> CreateShiftSequenceDefinitionAsync(
            long shiftScheduleId,
            CreateShiftSequenceDefinitionDto shiftSequenceDefinition,
            CancellationToken cancellationToken = default)
        {
            // Create checks only the base fields; the sequence item checks run only on edit.
            this.CheckValidityOfShiftSequenceDefinitionBaseDto(shiftSequenceDefinition);

            // The Added event is raised only after the accessor returns, and it carries the stored
            // result rather than the input DTO. If validation or the write throws, no observer is
            // told.
            var response = await this.shiftScheduleDataAccessor.CreateShiftSequenceDefinitionOfSingleAsync(shiftScheduleId, shiftSequenceDefinition, cancellationToken);
            this.InformObservers(ChangedEventType.Added, response);

            return response;
        }

        public async Task<ShiftSequenceDefinitionDto> EditShiftSequenceDefinitionAsync(
            long shiftScheduleId,
            EditShiftSequenceDefinitionDto shiftSequenceDefinition,
            CancellationToken cancellationToken = default)
        {
            (await this.GetShiftSequenceDefinitionRemovabilityWithReasonsAsync(shiftScheduleId, shiftSequenceDefinition.Id, cancellationToken))
                .ThrowIfNotManipulable();

            // The manipulability gate runs before validation, so a definition blocked by staff
            // time accounts fails there even when the DTO is also invalid.
            await this.CheckValidityOfEditShiftSequenceDefinitionDtoAsync(shiftSequenceDefinition, shiftScheduleId, cancellationToken);

            // Read before the write so the change event can carry both the previous and the stored
            // state.
            var oldDto = await this.GetShiftSequenceDefinitionAsync(shiftScheduleId, shiftSequenceDefinition.Id, cancellationToken);
            var response = await this.shiftScheduleDataAccessor.EditShiftSequenceDefinitionOfSingleAsync(shiftScheduleId, shiftSequenceDefinition, cancellationToken);
            this.InformObservers(response, oldDto);
            return response;
        }

        public async Task<ShiftSequenceDefinitionDto> DeleteShiftSequenceDefinitionAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default)
        {
            (await this.GetShiftSequenceDefinitionRemovabilityWithReasonsAsync(shiftScheduleId, shiftSequenceDefinitionId, cancellationToken))
                .ThrowIfNotManipulable();

            // Uses the same gate as edit. The deleted definition returned by the accessor is what
            // observers receive.
            var response = await this.shiftScheduleDataAccessor.DeleteShiftSequenceDefinitionOfSingleAsync(shiftScheduleId, shiftSequenceDefinitionId, cancellationToken);
            this.InformObservers(ChangedEventType.Deleted, response);
            return response;
        }

        /// <summary>
        /// Editability and removability share one computation, so a definition is editable exactly
        /// when it is removable.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionEditabilityWithReasonsAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default)
        {
            return this.GetShiftSequenceDefinitionManipulabilityWithReasonsAsync(shiftScheduleId, shiftSequenceDefinitionId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionRemovabilityWithReasonsAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default)
        {
            return this.GetShiftSequenceDefinitionManipulabilityWithReasonsAsync(shiftScheduleId, shiftSequenceDefinitionId, cancellationToken);
        }

        public async Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(long shiftScheduleId, long idOfShiftSequenceDefinition, CancellationToken cancellationToken = default)
        {
            return await this.shiftScheduleDataAccessor.GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(shiftScheduleId, idOfShiftSequenceDefinition, cancellationToken);
        }

        #region observer

        /// <summary>
        /// The params array's element type selects this SubscribeMany overload rather than the
        /// settings one.
        /// </summary>
        public void SubscribeManyShiftSequenceDefinitionChangedEventObserver(params IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>[] observers)
        {
            this.SubscribeMany(observers);
        }

        public void SubscribeMany(params IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        /// <summary>
        /// An observer already in the list is not added again, yet a new Unsubscriber over the same
        /// list and observer is returned on every call.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<ShiftSequenceDefinitionChangedEvent>> observer)
        {
            if (!this.observersForChangedDefinitions.Contains(observer))
            {
                this.observersForChangedDefinitions.Add(observer);
            }

            return new Unsubscriber<IEnumerable<ShiftSequenceDefinitionChangedEvent>>(this.observersForChangedDefinitions, observer);
        }

        /// <summary>
        /// Wraps one Added or Deleted event in a single-item sequence so observers always receive
        /// an enumerable.
        /// </summary>
        private void InformObservers(ChangedEventType changedEventType, ShiftSequenceDefinitionDto shiftGroup)
        {
            CheckUtils.EnsureNotNull(shiftGroup);

            var changedEvent = new ShiftSequenceDefinitionChangedEvent(changedEventType, shiftGroup).ToEnumerable();
            this.InformObservers(changedEvent);
        }

        /// <summary>
        /// Builds an edit event from the new and old state; both must be non-null.
        /// </summary>
        private void InformObservers(ShiftSequenceDefinitionDto shiftGroup, ShiftSequenceDefinitionDto oldShiftGroup)
        {
            CheckUtils.EnsureNotNull(shiftGroup, oldShiftGroup);

            var changedEvent = new ShiftSequenceDefinitionChangedEvent(shiftGroup, oldShiftGroup).ToEnumerable();
            this.InformObservers(changedEvent);
        }

        /// <summary>
        /// Each observer's OnNext is handed to DefaultTaskScheduler.StartNew with a label instead
        /// of being called inline. C# gives each foreach iteration its own variable, so each lambda
        /// captures its own observer.
        /// </summary>
        private void InformObservers(IEnumerable < ShiftSequenceDefinitionChangedEvent> changedEvents)
        {
            foreach (var observer in this.observersForChangedDefinitions)
            {
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(changedEvents);
                }, "observer pattern for shift sequence definition");
            }
        }

        #endregion observer

        #region private methods

        /// <summary>
        /// Base rules shared by create and edit: a non-null DTO, a positive Number, a non-empty
        /// Name and a positive SequenceDuration.
        /// </summary>
        private void CheckValidityOfShiftSequenceDefinitionBaseDto(ShiftSequenceDefinitionBaseDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // Zero is rejected too, so Number must be at least 1.
            if (dto.Number <= 0)
            {
                throw new ShiftSequenceDefinitionNotValidException("number is negative");
            }

            if (string.IsNullOrEmpty(dto.Name))
            {
                throw new ShiftSequenceDefinitionNotValidException("name is invalid");
            }

            // A duration of 0 is rejected. On edit, this value is also the exact number of
            // sequence items required.
            if (dto.SequenceDuration <= 0)
            {
                throw new ShiftSequenceDefinitionNotValidException("sequence duration must not be negative or zero");
            }
        }

        private async Task CheckValidityOfEditShiftSequenceDefinitionDtoAsync(EditShiftSequenceDefinitionDto shiftSequenceDefinition, long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(shiftSequenceDefinition);

            this.CheckValidityOfShiftSequenceDefinitionBaseDto(shiftSequenceDefinition);

            // With SequenceDuration 7, exactly seven items are needed; six or eight throw here.
            var amountOfShiftSequenceItems = shiftSequenceDefinition.ShiftSequence.Count();
            if (amountOfShiftSequenceItems != shiftSequenceDefinition.SequenceDuration)
            {
                throw new ShiftSequenceDefinitionNotValidException($"amount of shift sequences {amountOfShiftSequenceItems} does not match the set sequence duration {shiftSequenceDefinition.SequenceDuration}");
            }

            // Positions must be distinct. Items at positions 1, 2, 2 form a group of two and
            // throw, while 1, 2, 3 pass. Gaps such as 1, 3, 5 are not rejected by this check.
            if (shiftSequenceDefinition.ShiftSequence.GroupBy(s => s.Position).Any(g => g.Count() != 1))
            {
                throw new ShiftSequenceDefinitionNotValidException("at least one position is not unique within the set shift sequences");
            }

            // Loaded once and reused both for the id check and for looking up booking time frames
            // below.
            var availableDailyShiftSchedules = await this.shiftScheduleDataAccessor.GetAllDailyShiftSchedulesOfSingleAsync(shiftScheduleId, cancellationToken);
            var availableDailyShiftScheduleIds = availableDailyShiftSchedules.Select(x => x.Id).ToList();

            foreach (var shiftSequenceItem in shiftSequenceDefinition.ShiftSequence)
            {
                // Items without a daily shift schedule id skip this check and are allowed.
                if (shiftSequenceItem.DailyShiftScheduleId != null)
                {
                    if (!availableDailyShiftScheduleIds.Contains(shiftSequenceItem.DailyShiftScheduleId.Value))
                    {
                        throw new ShiftSequenceDefinitionNotValidException($"daily shift schedule with id {shiftSequenceItem.DailyShiftScheduleId.Value} cannot be used in shift sequence definition of shift schedule with id {shiftScheduleId}");
                    }
                }
            }

            // The overlap check runs only when every item has a daily shift schedule; a single
            // item without one skips it entirely.
            if (shiftSequenceDefinition.ShiftSequence.All(shiftSequenceItem => shiftSequenceItem.DailyShiftScheduleId != null))
            {
                // A fixed base date anchors the first item so the following items can be placed on
                // consecutive days after it.
                var baseDate = new Itenso.TimePeriod.Date(2021, 1, 15);
                int dateCounter = 0;

                // Items are sorted by position, and the item at sorted index i has its booking
                // time frame placed on the base date plus i days. With positions 3, 1, 2, position
                // 1 gets day 0 and position 3 gets day 2. The lookup finds a match because every
                // id was checked above. The counter advances as the lazy query is enumerated.
                var timeFrames = shiftSequenceDefinition
                    .ShiftSequence.OrderBy(x => x.Position)
                    .Select(x => x.DailyShiftScheduleId)
                    .Select(dailyShiftScheduleId => availableDailyShiftSchedules.FirstOrDefault(x => x.Id == dailyShiftScheduleId))
                    .Select(dailyShiftSchedule => dailyShiftSchedule.BookingTimeFrame.ToTimeFrame(baseDate.AddDays(dateCounter++)));

                // A frame that reaches past its own day can overlap the next position's frame, and
                // any overlap rejects the edit.
                if (timeFrames.ToTimeFrameEnumeration(false).HasOverlaps())
                {
                    throw new ShiftSequenceDefinitionNotValidException("booking time frames of assigned daily shift schedules are conflicting");
                }
            }
        }

        /// <summary>
        /// Looks up the groups using this definition, asks the group assignment core for each staff
        /// member's first assignment date in those groups, and lets the time account core decide
        /// manipulability from that map.
        /// </summary>
        private async Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionManipulabilityWithReasonsAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default)
        {
            var shiftGroupIds = await this.GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(shiftScheduleId, shiftSequenceDefinitionId, cancellationToken);
            var dictionaryOfStaffIdAndFirstAssignmentDate = await this.shiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(shiftScheduleId, shiftGroupIds, cancellationToken);

            return await this.timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(dictionaryOfStaffIdAndFirstAssignmentDate, cancellationToken);
        }

        #endregion private methods

        public Task<GetShiftSequenceDefinitionSettingsDto> GetShiftSequenceSettingsAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return this.shiftScheduleDataAccessor.GetShiftSequenceSettingsAsync(shiftScheduleId, cancellationToken);
        }

        /// <summary>
        /// The gate covers every sequence-using shift group of the schedule, not a single
        /// definition. Old settings are read before the write so the event carries both states.
        /// </summary>
        public async Task<GetShiftSequenceDefinitionSettingsDto> SetShiftSequenceSettingsAsync(long shiftScheduleId, SetShiftSequenceDefinitionSettingsDto settingsToSet, CancellationToken cancellationToken = default)
        {
            (await this.GetShiftSequenceDefinitionSettingsEditabilityWithReasonsAsync(shiftScheduleId, cancellationToken))
                .ThrowIfNotManipulable();

            var oldSettings = await this.GetShiftSequenceSettingsAsync(shiftScheduleId, cancellationToken);
            var response = await this.shiftScheduleDataAccessor.SetShiftSequenceSettingsAsync(shiftScheduleId, settingsToSet, cancellationToken);
            this.InformObservers(response, oldSettings);
            return response;
        }

        /// <summary>
        /// Checks the time accounts of all staff assigned to any shift group that uses a shift sequence definition,
        /// since staff can be in different starting positions in the shift sequence definition.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionSettingsEditabilityWithReasonsAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            // Only shift groups whose ShiftSequenceDefinition is set contribute. When none has
            // one, the empty list is passed on as is.
            var shiftGroupIdsWithShiftSequenceDefinition = (await this.shiftScheduleDataAccessor
                .GetShiftGroupsAsync(shiftScheduleId, cancellationToken))
                .Where(x => x.ShiftSequenceDefinition != null)
                .Select(x => x.Id)
                .ToList();
            var dictionaryOfStaffIdAndFirstAssignmentDate = await this.shiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(shiftScheduleId, shiftGroupIdsWithShiftSequenceDefinition, cancellationToken);

            return await this.timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(dictionaryOfStaffIdAndFirstAssignmentDate, cancellationToken);
        }

        #region observer

        /// <summary>
        /// The params array's element type selects the settings overload of SubscribeMany.
        /// </summary>
        public void SubscribeManyShiftSequenceDefinitionSettingsChangedEventObserver(params IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>[] observers)
        {
            this.SubscribeMany(observers);
        }

        public void SubscribeMany(params IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        /// <summary>
        /// Same duplicate rule as the definition-event Subscribe, but applied to the settings
        /// observer list.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>> observer)
        {
            if (!this.observersForChangedDefinitionSettings.Contains(observer))
            {
                this.observersForChangedDefinitionSettings.Add(observer);
            }

            return new Unsubscriber<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>(this.observersForChangedDefinitionSettings, observer);
        }

        private void InformObservers(GetShiftSequenceDefinitionSettingsDto settings, GetShiftSequenceDefinitionSettingsDto oldSettings)
        {
            CheckUtils.EnsureNotNull(settings, oldSettings);

            var changedEvent = new ShiftSequenceDefinitionSettingsChangedEvent(settings, oldSettings).ToEnumerable();
            this.InformObservers(changedEvent);
        }

        /// <summary>
        /// Settings events go only to the settings observer list; definition observers are not
        /// notified.
        /// </summary>
        private void InformObservers(IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent> changedEvents)
        {
            foreach (var observer in this.observersForChangedDefinitionSettings)
            {
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(changedEvents);
                }, "observer pattern for shift sequence definition settings");
            }
        }

        #endregion observer
    }
}
