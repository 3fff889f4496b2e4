/*
 * Manages the shift groups of a shift schedule. Reads, creates, edits and deletes go through the
 * data accessor, and each returned DTO gets its IsCompletelyConfigured flag set. Before an edit or
 * delete, the assignment core supplies the first dates on which the groups are assigned to staff,
 * and the time account core decides from those dates whether the change is allowed; a refusal
 * throws before anything is written. Create and edit also check that the group number is free
 * within the schedule. After each successful write, every subscribed observer is told of the
 * change on its own background task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
    public class ShiftGroupCore : IShiftGroupCore, ITMWebObservable<IEnumerable<ShiftGroupChangedEvent>>,
        IObservable<IEnumerable<ShiftGroupChangedEvent>>
    {
        private readonly IShiftScheduleDataAccessor shiftScheduleDataAccessor;
        private readonly IShiftGroupAssignmentCore shiftGroupAssignmentCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;
        /// <summary>
        /// Subscribers to change events. The same list instance is handed to each Unsubscriber that
        /// Subscribe returns, so removal happens on this list.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<ShiftGroupChangedEvent>>> observers;

        public ShiftGroupCore(IShiftScheduleDataAccessor shiftScheduleDataAccessor,
            IShiftGroupAssignmentCore shiftGroupAssignmentCore, ITimeAccountManagementCore timeAccountManagementCore)
        {
            this.shiftScheduleDataAccessor = shiftScheduleDataAccessor;
            this.shiftGroupAssignmentCore = shiftGroupAssignmentCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
            observers = new List<IObserver<IEnumerable<ShiftGroupChangedEvent>>>();
        }

        public async Task<IEnumerable<GetMinimumShiftGroupDto>> GetShiftGroupsAsync(long shiftScheduleId,
            CancellationToken cancellationToken = default)
        {
            IEnumerable<GetMinimumShiftGroupDto> dtos =
                await shiftScheduleDataAccessor.GetShiftGroupsAsync(shiftScheduleId, cancellationToken);

            // The flag is computed here rather than stored, so every read path has to call
            // SetFlags before returning DTOs.
            SetFlags(dtos);
            return dtos;
        }

        public async Task<GetShiftGroupDto> GetSingleShiftGroupAsync(long shiftScheduleId,
            long shiftGroupId, CancellationToken cancellationToken = default)
        {
            GetShiftGroupDto dto =
                await shiftScheduleDataAccessor.GetSingleShiftGroupAsync(shiftScheduleId, shiftGroupId,
                    cancellationToken);

            SetFlags(dto);
            return dto;
        }

        public async Task<GetShiftGroupDto> CreateShiftGroupAsync(CreateShiftGroupDto createDto,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);
            // Null is passed as the group id because the group does not exist yet, so any group in
            // the schedule that already uses this number makes the check fail.
            await CheckIsShiftGroupNumberUnique(createDto.ShiftScheduleId, createDto.Number, null, cancellationToken);
            GetShiftGroupDto getDto =
                await shiftScheduleDataAccessor.CreateShiftGroupAsync(createDto, cancellationToken);

            SetFlags(getDto);
            InformObservers(ChangedEventType.Added, getDto);
            return getDto;
        }

        public async Task<GetShiftGroupDto> EditShiftGroupAsync(long shiftScheduleId, EditShiftGroupDto editDto,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(editDto);
            // The current state is loaded before the write so the change event can carry both the
            // old and new versions. Going through GetSingleShiftGroupAsync means the old DTO also
            // has its flag set.
            GetShiftGroupDto oldDto =
                await GetSingleShiftGroupAsync(shiftScheduleId, editDto.Id, cancellationToken);

            // Unlike create, the group's own id is passed, so its current number can be compared
            // apart from the other groups.
            await CheckIsShiftGroupNumberUnique(shiftScheduleId, editDto.Number, editDto.Id, cancellationToken);
            ObjectManipulabilityDto manipulability =
                await GetShiftGroupEditabilityWithReasonsAsync(shiftScheduleId, editDto.Id, cancellationToken);

            // Throws when the time account check refuses, so the accessor is never called for a
            // group that may not be edited.
            manipulability.ThrowIfNotManipulable();
            GetShiftGroupDto getDto =
                await shiftScheduleDataAccessor.EditShiftGroupAsync(shiftScheduleId, editDto, cancellationToken);

            SetFlags(getDto);
            InformObservers(getDto, oldDto);
            return getDto;
        }

        public async Task<GetShiftGroupDto> DeleteShiftGroupAsync(long shiftScheduleId, long shiftGroupId,
            CancellationToken cancellationToken = default)
        {
            // Removability and editability run the same time account check, so a group that can't
            // be edited can't be deleted either.
            ObjectManipulabilityDto manipulability =
                await GetShiftGroupRemovabilityWithReasonsAsync(shiftScheduleId, shiftGroupId, cancellationToken);

            manipulability.ThrowIfNotManipulable();
            // The DTO returned by the accessor is what observers receive in the Deleted event.
            GetShiftGroupDto getDto =
                await shiftScheduleDataAccessor.DeleteShiftGroupAsync(shiftScheduleId, shiftGroupId, cancellationToken);

            SetFlags(getDto);
            InformObservers(ChangedEventType.Deleted, getDto);
            return getDto;
        }

        /// <summary>
        /// Sets the flag in place on each element. The sequence is enumerated once, so the flags
        /// hold only if it yields the same objects each time.
        /// </summary>
        public void SetFlags(IEnumerable<GetMinimumShiftGroupDto> dtos)
        {
            CheckUtils.EnsureNotNull(dtos);
            foreach (GetMinimumShiftGroupDto dto in dtos)
            {
                SetFlags(dto);
            }
        }

        public void SetFlags(GetMinimumShiftGroupDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            dto.IsCompletelyConfigured = IsCompletelyConfigured(dto);
        }

        /// <summary>
        /// The four public Editability and Removability methods all end in
        /// GetShiftGroupsManipulabilityWithReasonsAsync; for now they differ only in their name.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetShiftGroupEditabilityWithReasonsAsync(long shiftScheduleId,
            long shiftGroupId, CancellationToken cancellationToken = default)
        {
            return GetShiftGroupManipulabilityWithReasonsAsync(shiftScheduleId, shiftGroupId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetShiftGroupsEditabilityWithReasonsAsync(long shiftScheduleId,
            IEnumerable<long> shiftGroupIds, CancellationToken cancellationToken = default)
        {
            return GetShiftGroupsManipulabilityWithReasonsAsync(shiftScheduleId, shiftGroupIds, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetShiftGroupRemovabilityWithReasonsAsync(long shiftScheduleId,
            long shiftGroupId, CancellationToken cancellationToken = default)
        {
            return GetShiftGroupManipulabilityWithReasonsAsync(shiftScheduleId, shiftGroupId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetShiftGroupsRemovabilityWithReasonsAsync(long shiftScheduleId,
            IEnumerable<long> shiftGroupIds, CancellationToken cancellationToken = default)
        {
            return GetShiftGroupsManipulabilityWithReasonsAsync(shiftScheduleId, shiftGroupIds, cancellationToken);
        }

        private Task<ObjectManipulabilityDto> GetShiftGroupManipulabilityWithReasonsAsync(long shiftScheduleId,
            long shiftGroupId, CancellationToken cancellationToken = default)
        {
            // A single id becomes a one-element sequence, so the single-group and multi-group
            // checks share one path.
            return GetShiftGroupsManipulabilityWithReasonsAsync(shiftScheduleId, shiftGroupId.ToEnumerable(),
                cancellationToken);
        }

        private async Task<ObjectManipulabilityDto> GetShiftGroupsManipulabilityWithReasonsAsync(
            long shiftScheduleId, IEnumerable<long> shiftGroupIds, CancellationToken cancellationToken = default)
        {
            // Dictionary from long ids to the first date of assignment to staff; the time account
            // core judges manipulability from these dates alone.
            IDictionary<long, Itenso.TimePeriod.Date> firstDates =
                await shiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(shiftScheduleId,
                    shiftGroupIds, cancellationToken);

            return await timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(firstDates,
                cancellationToken);
        }

        private bool IsCompletelyConfigured(GetMinimumShiftGroupDto dto)
        {
            CheckUtils.EnsureNotNull(dto);
            // Both parts are needed: with a start date but a null ShiftSequenceDefinition, the
            // result is false, and likewise with a definition but no start date.
            return dto.SequenceStartDate.HasValue && dto.ShiftSequenceDefinition != null;
        }

        private async Task CheckIsShiftGroupNumberUnique(long shiftScheduleId, long number, long? shiftGroupId,
            CancellationToken cancellationToken = default)
        {
            // shiftGroupId is null on create and the edited group's id on edit. A false result
            // throws with the schedule id and the number that clashed.
            if (!(await shiftScheduleDataAccessor.IsShiftGroupNumberUniqueAsync(shiftScheduleId, number, shiftGroupId,
                    cancellationToken)))
            {
                throw new ShiftGroupNumberAlreadyUsedException(shiftScheduleId, number);
            }
        }

        #region IObservable stuff

        /// <summary>
        /// Each observer goes through Subscribe, so duplicates are skipped. The IDisposable
        /// unsubscribers are not returned to the caller.
        /// </summary>
        public void SubscribeMany(IObserver<IEnumerable<ShiftGroupChangedEvent>>[] observers)
        {
            foreach (IObserver<IEnumerable<ShiftGroupChangedEvent>> observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<ShiftGroupChangedEvent>> observer)
        {
            // A repeated subscription adds nothing, but a new Unsubscriber for the same observer
            // is still returned.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<ShiftGroupChangedEvent>>(observers, observer);
        }

        private void InformObservers(ChangedEventType changedEventType, GetShiftGroupDto shiftGroup)
        {
            // Builds a one-element event sequence for Added or Deleted changes, which need only
            // the current DTO.
            CheckUtils.EnsureNotNull(shiftGroup);
            IEnumerable<ShiftGroupChangedEvent> changedEvents =
                new ShiftGroupChangedEvent(changedEventType, shiftGroup).ToEnumerable();

            InformObservers(changedEvents);
        }

        private void InformObservers(GetShiftGroupDto shiftGroup, GetShiftGroupDto oldShiftGroup)
        {
            // Edit events need both versions, so both must be non-null; the event carries the new
            // DTO first and the old one second.
            CheckUtils.EnsureNotNull(shiftGroup, oldShiftGroup);
            IEnumerable<ShiftGroupChangedEvent> changedEvents =
                new ShiftGroupChangedEvent(shiftGroup, oldShiftGroup).ToEnumerable();

            InformObservers(changedEvents);
        }

        private void InformObservers(IEnumerable<ShiftGroupChangedEvent> changedEvents)
        {
            foreach (IObserver<IEnumerable<ShiftGroupChangedEvent>> observer in observers)
            {
                // Each observer gets a separate task and nobody waits for it, so the calling write
                // method returns before OnNext runs. The lambda captures the foreach variable,
                // which is a fresh variable on each iteration, so every task calls its own
                // observer.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents),
                    nameof(observer) + " pattern for shift group assignment");
            }
        }

        #endregion
    }
}
