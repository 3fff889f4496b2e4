/*
 * Tracks which holiday region applies to a staff member from each assignment's start day onward.
 * Create and delete first pass a duplicate-start check and the time-account core's check for the
 * affected day; only then does the data accessor write, and only after that are subscribed
 * observers told. Lookups resolve each requested staff member and working day to the assignment in
 * effect, falling back to the default region supplied by the holiday-region core.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Holiday
{
    public class HolidayRegionAssignmentCore : IHolidayRegionAssignmentCore
    {
        private readonly IHolidayRegionAssignmentDataAccessor holidayRegionAssignmentDataAccessor;
        private readonly IHolidayRegionCore holidayRegionCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;
        /// <summary>
        /// Shared by Subscribe and the notification loop; holds each observer instance at most
        /// once, because Subscribe checks Contains before adding.
        /// </summary>
        private readonly List<IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>> observers = new List<IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>>();

        public HolidayRegionAssignmentCore(IHolidayRegionAssignmentDataAccessor holidayRegionAssignmentDataAccessor, IHolidayRegionCore holidayRegionCore, ITimeAccountManagementCore timeAccountManagementCore)
        {
            this.holidayRegionAssignmentDataAccessor = holidayRegionAssignmentDataAccessor;
            this.holidayRegionCore = holidayRegionCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
        }

        #region Assignment of region to staff

        public Task<IEnumerable<HolidayRegionAssignmentToStaffDto>> GetAllAssignmentsForStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            return holidayRegionAssignmentDataAccessor.GetAllAssignmentsForStaffAsync(staffId, cancellationToken);
        }

        public Task<HolidayRegionAssignmentToStaffDto> GetAssignmentAsync(long assignmentId, CancellationToken cancellationToken = default)
        {
            return holidayRegionAssignmentDataAccessor.GetAssignmentAsync(assignmentId, cancellationToken);
        }

        /// <summary>
        /// The null check, the duplicate-start validation and the time-account check all run before
        /// the accessor writes, so a failed check leaves storage untouched and raises no event.
        /// </summary>
        public async Task<HolidayRegionAssignmentToStaffDto> CreateAssignmentAsync(CreateHolidayRegionAssignmentToStaffDto createDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);

            await ValidateCreateDtoAsync(createDto, cancellationToken);
            await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(createDto.StaffId, createDto.Start, cancellationToken);

            var result = await holidayRegionAssignmentDataAccessor.CreateAssignmentAsync(createDto, cancellationToken);

            // The event carries the DTO returned by the accessor rather than createDto.
            InformObservers(ChangedEventType.Added, result);

            return result;
        }

        public async Task<HolidayRegionAssignmentToStaffDto> DeleteAssignmentAsync(long assignmentId, CancellationToken cancellationToken = default)
        {
            // The assignment is loaded first because the time-account check needs its staff id and
            // start day.
            var assignmentToDelete = await GetAssignmentAsync(assignmentId, cancellationToken);
            await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(assignmentToDelete.StaffId, assignmentToDelete.Start, cancellationToken);

            var result = await holidayRegionAssignmentDataAccessor.DeleteAssignmentAsync(assignmentId, cancellationToken);

            InformObservers(ChangedEventType.Deleted, result);

            return result;
        }

        /// <summary>
        /// Builds one entry per staff id, mapping each working day to the region in effect that
        /// day. Example: one staff member has assignments starting on day 10 (region 3) and day 20
        /// (region 5), and the default region is 1. Day 5 maps to 1, day 12 maps to 3, and day 20
        /// or later maps to 5.
        /// </summary>
        public async Task<IEnumerable<AssignedHolidayRegionsOfStaffDto>> GetAssignedHolidayRegionsAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(workingDays, staffIds);

            var relevantAssignments = await holidayRegionAssignmentDataAccessor.GetRelevantAssignmentsAsync(staffIds, workingDays, cancellationToken);
            // The default is required because every day before a staff member's first assignment,
            // and every day for a staff member without assignments, falls back to it; a missing
            // default throws even if assignments would cover every day.
            var defaultHolidayRegionId = await holidayRegionCore.GetIdOfDefaultHolidayRegionAsync(cancellationToken);

            if (!defaultHolidayRegionId.HasValue)
            {
                throw new System.InvalidOperationException("default holiday region is not existing");
            }

            IList<AssignedHolidayRegionsOfStaffDto> result = new List<AssignedHolidayRegionsOfStaffDto>();

            foreach (long staffId in staffIds)
            {
                // Sorting by Start lets LastOrDefault below pick the latest assignment starting on
                // or before the working day; staff ids repeated in staffIds each get their own
                // entry.
                var assignmentsForStaff = relevantAssignments.Where(assignment => assignment.StaffId == staffId).OrderBy(assignment => assignment.Start).ToList();

                AssignedHolidayRegionsOfStaffDto assignedHolidayRegionsOfStaffDto = new()
                {
                    StaffId = staffId,
                    AssignedHolidayRegion = workingDays.ToDictionary(
                        workingDay => workingDay,
                        workingDay => assignmentsForStaff.LastOrDefault(assignment => assignment.Start <= workingDay)?.HolidayRegionId ?? (long)defaultHolidayRegionId)
                };

                result.Add(assignedHolidayRegionsOfStaffDto);
            }

            return result;
        }

        public Task<IDictionary<long, Date>> GetAssignedStaffAsync(IEnumerable<long> holidayRegionIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayRegionIds);

            return holidayRegionAssignmentDataAccessor.GetAssignedStaffAsync(holidayRegionIds, cancellationToken);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Without this check, two assignments with equal Start would tie in the OrderBy of
        /// GetAssignedHolidayRegionsAsync. The region picked would then depend on the order the
        /// accessor returns them in.
        /// </summary>
        private async Task ValidateCreateDtoAsync(CreateHolidayRegionAssignmentToStaffDto createDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);

            if (await holidayRegionAssignmentDataAccessor.IsAssignmentExistingForStaffAndStartingDateAsync(createDto.StaffId, createDto.Start, cancellationToken))
            {
                throw new HolidayRegionAssignmentInvalidException($"holiday region assignment for staff with id {createDto.StaffId} and starting date {createDto.Start} is already existing");
            }
        }

        #endregion

        #region Observer pattern
        public void SubscribeMany(IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        /// <summary>
        /// Subscribing the same observer twice keeps a single list entry, yet each call still
        /// returns a new Unsubscriber over the shared list.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<HolidayRegionAssignmentToStaffChangedEvent>>(observers, observer);
        }

        private void InformObservers(ChangedEventType changedEvent, HolidayRegionAssignmentToStaffDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            var changedEventObject = new HolidayRegionAssignmentToStaffChangedEvent(changedEvent, dto);

            InformObservers(changedEventObject.ToEnumerable());
        }

        private void InformObservers(IEnumerable<HolidayRegionAssignmentToStaffChangedEvent> changedEvents)
        {
            CheckUtils.EnsureNotNull(changedEvents);

            foreach (var observer in observers)
            {
                // OnNext is passed as a lambda to DefaultTaskScheduler.StartNew with a descriptive
                // label instead of being called here; every observer receives the same
                // changedEvents sequence.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for assignments of holiday region to a staff");
            }
        }

        #endregion

    }
}
