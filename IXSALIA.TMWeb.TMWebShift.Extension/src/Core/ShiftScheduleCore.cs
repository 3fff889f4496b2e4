/*
 * Manages shift schedules and the daily work schedules and daily shift schedules inside them. It
 * validates input, checks whether staff assignments and time accounts still allow a change, writes
 * through the data accessor, and then notifies subscribed observers. Reads mostly pass straight to
 * the accessor; loaded schedules also get their shift group flags set. Before an edit or delete of
 * a daily entry, a manipulability result is computed and thrown on if it forbids the change, and
 * edits load the old state first so the change event can carry both old and new values. There are
 * three separate observer lists, one per event type, and each notification is queued on a task
 * scheduler instead of running inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using IXSALIA.TMWeb.TMWebTransaction;

using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebException.Schedule.WeeklyWorkSchedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.AssignmentInfo;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebUtils;
using Concurrency = IXSALIA.TMWeb.TMWebUtils.Concurrency;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
    /// <summary>
    /// Acts as the business layer between callers and the shift schedule accessor, and as the
    /// observable source for three kinds of change events. It relies on TransactionCore only for
    /// the transaction wrapper used during creation.
    /// </summary>
    public class ShiftScheduleCore : TransactionCore, IShiftScheduleCore
    {
        /// <summary>
        /// Injected collaborators, held for the object's lifetime: the accessor does all
        /// persistence, while the group, assignment, time account and staff cores supply flags,
        /// assignment dates, manipulability results and staff records.
        /// </summary>
        private readonly IShiftScheduleDataAccessor shiftScheduleDataAccessor;
        private readonly IShiftGroupCore shiftGroupCore;
        private readonly IShiftGroupAssignmentCore shiftGroupAssignmentCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;
        private readonly IStaffCore staffCore;

        /// <summary>
        /// The contract core is resolved lazily, on the first read of ContractCore. In this class
        /// only GetShiftScheduleAssignmentInfoAsync reads it, so the factory runs only if that
        /// method is called.
        /// </summary>
        private readonly Lazy<IContractCore> lazyContractCore;
        private IContractCore ContractCore => this.lazyContractCore.Value;

        public ShiftScheduleCore(IShiftScheduleDataAccessor shiftScheduleDataAccessor, IShiftGroupCore shiftGroupCore, IShiftGroupAssignmentCore shiftGroupAssignmentCore, ITimeAccountManagementCore timeAccountManagementCore, IStaffCore staffCore, Lazy<IContractCore> lazyContractCore)
        {
            this.shiftScheduleDataAccessor = shiftScheduleDataAccessor;
            this.shiftGroupCore = shiftGroupCore;
            this.shiftGroupAssignmentCore = shiftGroupAssignmentCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
            this.lazyContractCore = lazyContractCore;
            this.staffCore = staffCore;
        }

        public Task<bool> IsShiftScheduleExistingAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return shiftScheduleDataAccessor.IsShiftScheduleExistingAsync(shiftScheduleId, cancellationToken);
        }

        public Task<IEnumerable<MinimalShiftScheduleDto>> GetAllAsync(CancellationToken cancellationToken = default)
        {
            return shiftScheduleDataAccessor.GetAllAsync(cancellationToken);
        }

        public async Task<IEnumerable<ShiftScheduleDto>> GetAllUsedInContractsAsync(CancellationToken cancellationToken = default)
        {
            // Each returned schedule gets its shift group flags filled in place by the group core
            // before the same sequence is returned, so callers see flags that the accessor alone
            // does not set.
            var shiftSchedules = await shiftScheduleDataAccessor.GetAllUsedInContractsAsync(cancellationToken);

            foreach (var shiftSchedule in shiftSchedules)
            {
                shiftGroupCore.SetFlags(shiftSchedule.ShiftGroups);
            }

            return shiftSchedules;
        }

        public async Task<IEnumerable<ShiftScheduleDto>> GetManyAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken)
        {
            // A null id sequence throws at once; an empty sequence yields an empty list.
            CheckUtils.EnsureNotNull(shiftScheduleIds);

            IList<ShiftScheduleDto> shiftSchedules = new List<ShiftScheduleDto>();

            // Ids are loaded one after another, each through GetSingleAsync so flags are set. The
            // result keeps the input order, and a repeated id gives a repeated entry.
            foreach (var shiftScheduleId in shiftScheduleIds)
            {
                var shiftSchedule = await GetSingleAsync(shiftScheduleId, cancellationToken);
                shiftSchedules.Add(shiftSchedule);
            }

            return shiftSchedules;
        }

        public async Task<ShiftScheduleDto> GetSingleAsync(long id, CancellationToken cancellationToken = default)
        {
            var shiftSchedule = await shiftScheduleDataAccessor.GetSingleAsync(id, cancellationToken);

            // Flags are set on the loaded schedule's shift groups before it is returned, which
            // makes this the path to use when callers need those flags.
            shiftGroupCore.SetFlags(shiftSchedule.ShiftGroups);

            return shiftSchedule;
        }

        public Task<ShiftCalculationDtos> GetCalculationDtosForShiftSchedulesAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken = default)
        {
            return shiftScheduleDataAccessor.GetCalculationDtosForShiftSchedulesAsync(shiftScheduleIds, cancellationToken);
        }

        public async Task<ShiftScheduleDto> CreateAsync(CreateShiftScheduleDto createDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(createDto);

            // The number check runs before the transaction opens. Passing null as the id means no
            // existing schedule is named for the accessor to take into account, which fits a
            // brand-new schedule.
            await CheckIsShiftScheduleNumberUniqueAsync(createDto.Number, null, cancellationToken);

            // Creation, the first event and the default daily work schedule all run in one
            // transaction delegate. If creating the default entry fails, the wrapper handles the
            // failure for the whole unit.
            return await GenerateTransactionHandlerWrapper()
                .ExecuteWithTransactionAsync(async () =>
                {
                    var createdShiftSchedule = await shiftScheduleDataAccessor.CreateAsync(createDto, cancellationToken);
                    // Observers are told about the new schedule as soon as the accessor returns,
                    // inside the delegate and before the default daily work schedule exists.
                    InformObservers(ChangedEventType.Added, createdShiftSchedule);

                    // Every new shift schedule starts with one non-working daily work schedule. It
                    // passes through the same validation and adjustment as user input, and since
                    // both working flags are false its time and breaks are cleared.
                    var dailyWorkScheduleToCreateForNonWorkingDay = GenerateNewDefaultDailyWorkScheduleForNoWorkingDay();
                    await CreateDailyWorkScheduleAsync(createdShiftSchedule.Id, dailyWorkScheduleToCreateForNonWorkingDay);

                    // The schedule is re-read so the result includes the default daily work
                    // schedule and the flags set by GetSingleAsync, rather than the bare accessor
                    // result.
                    return await GetSingleAsync(createdShiftSchedule.Id, cancellationToken);
                });
        }

        public async Task<ShiftScheduleDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default)
        {
            // Removal is refused, by the throw on the next line, when the removability result says
            // the schedule may not be removed. The check happens before anything is deleted, and
            // no transaction wraps it.
            var removability = await GetShiftScheduleRemovabilityWithReasonsAsync(id, cancellationToken);

            removability.ThrowIfNotManipulable();

            var deletedShiftSchedule = await shiftScheduleDataAccessor.DeleteSingleAsync(id, cancellationToken);

            InformObservers(ChangedEventType.Deleted, deletedShiftSchedule);

            return deletedShiftSchedule;
        }

        public async Task<ObjectManipulabilityDto> GetShiftScheduleRemovabilityWithReasonsAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            ObjectManipulabilityDto result = new ObjectManipulabilityDto();

            // Passing null as the second argument asks for assignments of all staff to this
            // schedule. Entries without any available assignment are then dropped, so only staff
            // who are actually assigned produce reasons.
            var assignmentInformation = await shiftGroupAssignmentCore.GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(shiftScheduleId, null, cancellationToken);

            var relevantAssignmentsPerStaff = assignmentInformation.Where(assignmentsOfStaff => assignmentsOfStaff.IsAnyAssignmentAvailable).ToList();

            // Staff ids are made distinct so each staff record is loaded once, in a single batch
            // call.
            var staffIds = relevantAssignmentsPerStaff.Select(assignmentsOfStaff => assignmentsOfStaff.StaffId).Distinct().ToList();
            bool anyStaff = staffIds.Any();

            // With no assigned staff, no staff lookup happens and the result carries no reasons.
            if (anyStaff)
            {
                var staffs = await staffCore.GetStaffAsync(staffIds, cancellationToken);

                // One reason is added per remaining assignment entry, not per distinct staff. For
                // example, two entries for staff 7 give two reasons, both pointing to the same
                // loaded staff. Single requires the batch to hold exactly one record per id.
                foreach (var assignmentsOfStaff in relevantAssignmentsPerStaff)
                {
                    var staff = staffs.Single(x => x.Id == assignmentsOfStaff.StaffId);

                    result.AddReason(new AssignedToStaffManipulabilityReasonDto()
                    {
                        Staff = staff,
                        StartOfAssignment = assignmentsOfStaff.GetStartOfFirstAssignment().Value
                    });
                }
            }

            return result;
        }

        public Task<bool> IsShiftScheduleAssignedToStaffAsync(long shiftScheduleId, long staffId, CancellationToken cancellation = default)
        {
            return shiftScheduleDataAccessor.IsShiftScheduleAssignedToStaffAsync(shiftScheduleId, staffId, cancellation);
        }

        public async Task<ShiftScheduleDto> CopyShiftScheduleAsync(CopyShiftScheduleDto copyDto, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(copyDto);

            // Copying follows the same number rule as creating: the target number must be unique,
            // with no existing schedule id named.
            await CheckIsShiftScheduleNumberUniqueAsync(copyDto.Number, null, cancellationToken);

            return await shiftScheduleDataAccessor.CopyShiftScheduleAsync(copyDto, cancellationToken);
        }

        /// <summary>
        /// Observers of shift schedule events. Subscribe adds to this list, and
        /// InformObservers(ChangedEventType, ShiftScheduleDto) iterates it.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<ShiftScheduleChangedEvent>>> observersForChangedShiftSchedules = new List<IObserver<IEnumerable<ShiftScheduleChangedEvent>>>();

        public Task<IEnumerable<MinimumContractDto>> GetContractsUsingShiftScheduleAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return shiftScheduleDataAccessor.GetContractsUsingShiftScheduleAsync(shiftScheduleId, cancellationToken);
        }

        public async Task<ShiftScheduleAssignmentInfoDto> GetShiftScheduleAssignmentInfoAsync(long shiftScheduleId, Date? targetDate = null, CancellationToken cancellationToken = default)
        {
            // Contracts are fetched first, then each contract's assignment info is read in turn
            // for the same target date. A null date is passed through unchanged to the contract
            // core.
            var contractsUsingShiftSchedule = await GetContractsUsingShiftScheduleAsync(shiftScheduleId, cancellationToken: cancellationToken);

            IList<ShiftScheduleAssignmentInfoStaffEntryDto> assignedStaffToShiftSchedule = new List<ShiftScheduleAssignmentInfoStaffEntryDto>();

            foreach (var contract in contractsUsingShiftSchedule)
            {
                var contractAssignmentInfo = await ContractCore.GetContractAssignmentInfoAsync(contract.Id, targetDate, cancellationToken);

                // The result is flattened to one entry per assignment per contract. A staff member
                // assigned through two contracts appears twice, each time with that contract's id,
                // number and name.
                foreach (var assignment in contractAssignmentInfo.Assignments)
                {
                    var assignmentInfo = new ShiftScheduleAssignmentInfoStaffEntryDto()
                    {
                        StaffId = assignment.StaffId,
                        StaffNumber = assignment.StaffNumber,
                        Forename = assignment.Forename,
                        Surname = assignment.Surname,
                        ContractId = contract.Id,
                        ContractNumber = contract.Number,
                        ContractName = contract.Name,
                        AssignedFrom = assignment.AssignedFrom,
                        AssignedTo = assignment.AssignedTo
                    };

                    assignedStaffToShiftSchedule.Add(assignmentInfo);
                }
            }

            return new ShiftScheduleAssignmentInfoDto()
            {
                ShiftScheduleId = shiftScheduleId,
                AssignedStaff = assignedStaffToShiftSchedule
            };
        }

        public Task<CommonInformationOfShiftScheduleDto> GetCommonInformationOfSingle(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return shiftScheduleDataAccessor.GetCommonInformationOfSingleAsync(shiftScheduleId, cancellationToken);
        }

        public async Task<CommonInformationOfShiftScheduleDto> EditCommonInformationOfSingleAsync(long shiftScheduleId, CommonInformationOfShiftScheduleDto commonInformationToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(commonInformationToEdit);

            // Here the schedule's own id goes to the uniqueness check, unlike create and copy,
            // which pass null; the accessor decides how that id affects the result.
            await CheckIsShiftScheduleNumberUniqueAsync(commonInformationToEdit.Number, shiftScheduleId, cancellationToken);

            return await shiftScheduleDataAccessor.EditCommonInformationOfSingleAsync(shiftScheduleId, commonInformationToEdit, cancellationToken);
        }

        public void SubscribeManyShiftScheduleChangedEventObserver(IObserver<IEnumerable<ShiftScheduleChangedEvent>>[] observers)
        {
            SubscribeMany(observers);
        }

        /// <summary>
        /// Each observer goes through Subscribe, so duplicates are skipped. The returned
        /// unsubscribers are discarded, which leaves these observers in place for the object's
        /// lifetime. A null array throws when it is enumerated.
        /// </summary>
        public void SubscribeMany(IObserver<IEnumerable<ShiftScheduleChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<ShiftScheduleChangedEvent>> observer)
        {
            // Presence is tested with List.Contains, so an observer equal to one already present
            // is not added twice. An unsubscriber is still returned in that case.
            if (!observersForChangedShiftSchedules.Contains(observer))
            {
                observersForChangedShiftSchedules.Add(observer);
            }

            return new Unsubscriber<IEnumerable<ShiftScheduleChangedEvent>>(observersForChangedShiftSchedules, observer);
        }

        private void InformObservers(ChangedEventType changedEventType, ShiftScheduleDto shiftSchedule)
        {
            CheckUtils.EnsureNotNull(shiftSchedule);

            // A single event is wrapped into a one-element sequence, because observers receive
            // batches of events.
            var changedEvents = new ShiftScheduleChangedEvent(changedEventType, shiftSchedule).ToEnumerable();

            InformObservers(changedEvents);
        }

        private void InformObservers(IEnumerable<ShiftScheduleChangedEvent> changedEvents)
        {
            // Each observer gets its own task, and the foreach variable is captured per iteration,
            // so every task calls the observer it was created for. The caller returns without
            // waiting for any OnNext.
            foreach (var observer in observersForChangedShiftSchedules)
            {
                // is executed asynchronously to avoid deadlocks during calling 'OnNext'
                Concurrency.DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for shift schedules");
            }
        }

        private async Task CheckIsShiftScheduleNumberUniqueAsync(long number, long? shiftScheduleId, CancellationToken cancellationToken = default)
        {
            // A uniqueness result of false throws, which stops create, copy and edit before they
            // reach the accessor.
            var isNumberUnique = await shiftScheduleDataAccessor.IsShiftScheduleNumberUniqueAsync(number, shiftScheduleId, cancellationToken);

            if (!isNumberUnique)
            {
                throw new ShiftScheduleNumberAlreadyUsedException(number);
            }
        }

        public async Task<IEnumerable<DailyWorkScheduleOfShiftScheduleDto>> GetAllDailyWorkSchedulesAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return await shiftScheduleDataAccessor.GetAllDailyWorkSchedulesOfSingleAsync(shiftScheduleId, cancellationToken);
        }

        public async Task<DailyWorkScheduleOfShiftScheduleDto> GetDailyWorkScheduleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default)
        {
            return await shiftScheduleDataAccessor.GetDailyWorkScheduleOfSingleAsync(shiftScheduleId, dailyWorkScheduleId, cancellationToken);
        }

        public async Task<DailyWorkScheduleOfShiftScheduleDto> CreateDailyWorkScheduleAsync(long shiftScheduleId, CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default)
        {
            // Input is validated before it is adjusted, so a null or invalid entry throws before
            // the adjustment mutates it.
            CheckIsDailyWorkScheduleValid(dailyWorkSchedule);

            // The adjustment changes the caller's object in place. Once it clears time and breaks,
            // the caller's object keeps the cleared values after this returns.
            AdjustDailyWorkScheduleToUpdate(dailyWorkSchedule);

            var createdDailyWorkSchedule = await shiftScheduleDataAccessor.CreateDailyWorkScheduleOfSingleAsync(shiftScheduleId, dailyWorkSchedule, cancellationToken);

            InformObservers(ChangedEventType.Added, createdDailyWorkSchedule);

            return createdDailyWorkSchedule;
        }

        public async Task<DailyWorkScheduleOfShiftScheduleDto> EditDailyWorkScheduleAsync(long shiftScheduleId, CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default)
        {
            // Editability is checked before validation, so an edit that time accounts forbid
            // throws even when the input is valid.
            var editability = await GetDailyWorkScheduleEditabilityWithReasonsAsync(shiftScheduleId, dailyWorkSchedule.Id, cancellationToken);

            editability.ThrowIfNotManipulable();

            CheckIsDailyWorkScheduleValid(dailyWorkSchedule);

            AdjustDailyWorkScheduleToUpdate(dailyWorkSchedule);

            // The stored version is loaded before the edit is written; it becomes the old value in
            // the change event sent to observers.
            var oldDto = await GetDailyWorkScheduleAsync(shiftScheduleId, dailyWorkSchedule.Id, cancellationToken);

            var editedDailyWorkSchedule = await shiftScheduleDataAccessor.EditDailyWorkScheduleOfSingleAsync(shiftScheduleId, dailyWorkSchedule, cancellationToken);

            InformObservers(editedDailyWorkSchedule, oldDto);

            return editedDailyWorkSchedule;
        }

        public async Task<DailyWorkScheduleOfShiftScheduleDto> DeleteDailyWorkScheduleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default)
        {
            // Removability uses the same staff-group and time-account check as editability, so an
            // entry that cannot be edited cannot be deleted either.
            var removability = await GetDailyWorkScheduleRemovabilityWithReasonsAsync(shiftScheduleId, dailyWorkScheduleId, cancellationToken);

            removability.ThrowIfNotManipulable();

            var deletedDailyWorkSchedule = await shiftScheduleDataAccessor.DeleteDailyWorkScheduleOfSingleAsync(shiftScheduleId, dailyWorkScheduleId, cancellationToken);

            InformObservers(ChangedEventType.Deleted, deletedDailyWorkSchedule);

            return deletedDailyWorkSchedule;
        }

        /// <summary>
        /// Editability and removability of a daily work schedule delegate to one shared
        /// computation, so they always give the same answer for the same ids.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetDailyWorkScheduleEditabilityWithReasonsAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default)
        {
            return GetDailyWorkScheduleManipulabilityWithReasonsAsync(shiftScheduleId, dailyWorkScheduleId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetDailyWorkScheduleRemovabilityWithReasonsAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default)
        {
            return GetDailyWorkScheduleManipulabilityWithReasonsAsync(shiftScheduleId, dailyWorkScheduleId, cancellationToken);
        }

        public async Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(long shiftScheduleId, long idOfDailyWorkSchedule, CancellationToken cancellationToken = default)
        {
            return await shiftScheduleDataAccessor.GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(shiftScheduleId, idOfDailyWorkSchedule, cancellationToken);
        }

        /// <summary>
        /// Observers of daily work schedule events, kept separate from the shift schedule list, so
        /// subscribing to one kind does not deliver the others.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>> observersForChangedDailyWorkSchedules = new List<IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>>();

        public void SubscribeManyDailyWorkScheduleChangedEventObserver(IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>[] observers)
        {
            SubscribeMany(observers);
        }

        public void SubscribeMany(IObserver<IEnumerable<DailyWorkScheduleChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<DailyWorkScheduleChangedEvent>> observer)
        {
            // Duplicate observers are skipped here in the same way as for shift schedule events.
            if (!observersForChangedDailyWorkSchedules.Contains(observer))
            {
                observersForChangedDailyWorkSchedules.Add(observer);
            }

            return new Unsubscriber<IEnumerable<DailyWorkScheduleChangedEvent>>(observersForChangedDailyWorkSchedules, observer);
        }

        private void InformObservers(ChangedEventType changedEventType, DailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule)
        {
            CheckUtils.EnsureNotNull(dailyWorkSchedule);

            // Used for added and deleted entries, where only one version of the entry exists.
            var changedEvents = new DailyWorkScheduleChangedEvent(changedEventType, dailyWorkSchedule).ToEnumerable();

            InformObservers(changedEvents);
        }

        /// <summary>
        /// Used for edits: the event is built from the new and old versions, and both must be
        /// non-null.
        /// </summary>
        private void InformObservers(DailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule, DailyWorkScheduleOfShiftScheduleDto oldDailyWorkSchedule)
        {
            CheckUtils.EnsureNotNull(dailyWorkSchedule, oldDailyWorkSchedule);

            var changedEvents = new DailyWorkScheduleChangedEvent(dailyWorkSchedule, oldDailyWorkSchedule).ToEnumerable();

            InformObservers(changedEvents);
        }

        private void InformObservers(IEnumerable<DailyWorkScheduleChangedEvent> changedEvents)
        {
            // Same queued delivery as for shift schedule events, but only to observers of daily
            // work schedule events.
            foreach (var observer in observersForChangedDailyWorkSchedules)
            {
                // is executed asynchronously to avoid deadlocks during calling 'OnNext'
                Concurrency.DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for daily work schedules");
            }
        }

        private void CheckIsDailyWorkScheduleValid(CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule)
        {
            // The null check comes first; the remaining rules are applied by
            // DailyWorkScheduleUtils.
            CheckUtils.EnsureNotNull(dailyWorkSchedule);

            DailyWorkScheduleUtils.CheckIsDailyWorkScheduleValid(dailyWorkSchedule);
        }

        private void AdjustDailyWorkScheduleToUpdate(CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule)
        {
            CheckUtils.EnsureNotNull(dailyWorkSchedule);

            // Clearing happens only when the day is neither a working day nor evaluated on
            // non-working days. For example, IsWorkingDay false and IsEvaluatingOnNonWorkingDay
            // false sets AllocatedTime to zero and empties working periods and all four break
            // lists. If either flag is true, nothing changes.
            if (!dailyWorkSchedule.IsWorkingDay && !dailyWorkSchedule.IsEvaluatingOnNonWorkingDay)
            {
                dailyWorkSchedule.AllocatedTime = TimeSpan.Zero;
                dailyWorkSchedule.WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto();

                dailyWorkSchedule.OverallBreakSettings = new IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks.OverallBreakSettingsDto();
                dailyWorkSchedule.DefinedFixedBreaks = Enumerable.Empty<IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks.FixedBreakDefinitionDto>();
                dailyWorkSchedule.DefinedFlexibleBreaks = Enumerable.Empty<IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks.FlexibleBreakDefinitionDto>();
                dailyWorkSchedule.DefinedWorkingHoursDependingBreaks = Enumerable.Empty<IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks.WorkingTimeDependingBreakDefinitionDto>();
                dailyWorkSchedule.DefinedWorkingDayBreaks = Enumerable.Empty<IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks.WorkingDayBreakDefinitionDto>();
            }
        }

        private static CreateOrEditDailyWorkScheduleOfShiftScheduleDto GenerateNewDefaultDailyWorkScheduleForNoWorkingDay()
        {
            // The default entry has both flags false, so AdjustDailyWorkScheduleToUpdate clears
            // its periods and breaks when it is created.
            return new CreateOrEditDailyWorkScheduleOfShiftScheduleDto()
            {
                AllocatedTime = TimeSpan.FromHours(0),
                IsEvaluatingOnNonWorkingDay = false,
                IsWorkingDay = false,
                Name = "Arbeitsfrei"
            };
        }

        private async Task<ObjectManipulabilityDto> GetDailyWorkScheduleManipulabilityWithReasonsAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default)
        {
            // Manipulability is derived in three steps: staff groups that use this daily work
            // schedule, then each affected staff member's first assignment date for those groups,
            // then the time account core's verdict for those staff and dates.
            var staffGroupIds = await GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(shiftScheduleId, dailyWorkScheduleId, cancellationToken);
            var staffIdsToStaffAssignmentDates = await shiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(shiftScheduleId, staffGroupIds, cancellationToken);

            return await timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(staffIdsToStaffAssignmentDates, cancellationToken);
        }

        public async Task<IEnumerable<DailyShiftScheduleDto>> GetAllDailyShiftSchedulesAsync(long shiftScheduleId, CancellationToken cancellationToken = default)
        {
            return await shiftScheduleDataAccessor.GetAllDailyShiftSchedulesOfSingleAsync(shiftScheduleId, cancellationToken);
        }

        public async Task<DailyShiftScheduleDto> GetDailyShiftScheduleAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default)
        {
            return await shiftScheduleDataAccessor.GetDailyShiftScheduleOfSingleAsync(shiftScheduleId, dailyShiftScheduleId, cancellationToken);
        }

        public async Task<DailyShiftScheduleDto> CreateDailyShiftScheduleAsync(long shiftScheduleId, CreateDailyShiftScheduleDto dailyShiftSchedule, CancellationToken cancellationToken = default)
        {
            // Creation skips the manipulability check, since a new entry cannot yet be in use;
            // only the name, short name and time frame rules apply.
            CheckIsDailyShiftScheduleValid(dailyShiftSchedule);

            var createdDailyShiftSchedule = await shiftScheduleDataAccessor.CreateDailyShiftScheduleOfSingleAsync(shiftScheduleId, dailyShiftSchedule, cancellationToken);

            InformObservers(ChangedEventType.Added, createdDailyShiftSchedule);

            return createdDailyShiftSchedule;
        }

        public async Task<DailyShiftScheduleDto> EditDailyShiftScheduleAsync(long shiftScheduleId, EditDailyShiftScheduleDto dailyShiftSchedule, CancellationToken cancellationToken = default)
        {
            // Edits follow the order used for daily work schedules: manipulability check,
            // validation, loading the old version, writing, then notifying with old and new. There
            // is no adjustment step for shift entries.
            var editability = await GetDailyShiftScheduleEditabilityWithReasonsAsync(shiftScheduleId, dailyShiftSchedule.Id, cancellationToken);

            editability.ThrowIfNotManipulable();

            CheckIsDailyShiftScheduleValid(dailyShiftSchedule);

            var oldDto = await GetDailyShiftScheduleAsync(shiftScheduleId, dailyShiftSchedule.Id, cancellationToken);

            var editedDailyShiftSchedule = await shiftScheduleDataAccessor.EditDailyShiftScheduleOfSingleAsync(shiftScheduleId, dailyShiftSchedule, cancellationToken);

            InformObservers(editedDailyShiftSchedule, oldDto);

            return editedDailyShiftSchedule;
        }

        public async Task<DailyShiftScheduleDto> DeleteDailyShiftScheduleAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default)
        {
            // Removal throws before deleting when staff time accounts forbid it, and observers are
            // told only after the accessor has deleted the entry.
            var removability = await GetDailyShiftScheduleRemovabilityWithReasonsAsync(shiftScheduleId, dailyShiftScheduleId, cancellationToken);

            removability.ThrowIfNotManipulable();

            var deletedDailyShiftSchedule = await shiftScheduleDataAccessor.DeleteDailyShiftScheduleOfSingleAsync(shiftScheduleId, dailyShiftScheduleId, cancellationToken);

            InformObservers(ChangedEventType.Deleted, deletedDailyShiftSchedule);

            return deletedDailyShiftSchedule;
        }

        /// <summary>
        /// Editability and removability of a daily shift schedule share one computation, just as
        /// for daily work schedules.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetDailyShiftScheduleEditabilityWithReasonsAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default)
        {
            return GetDailyShiftScheduleManipulabilityWithReasonsAsync(shiftScheduleId, dailyShiftScheduleId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetDailyShiftScheduleRemovabilityWithReasonsAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default)
        {
            return GetDailyShiftScheduleManipulabilityWithReasonsAsync(shiftScheduleId, dailyShiftScheduleId, cancellationToken);
        }

        public async Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(long shiftScheduleId, long idOfDailyShiftSchedule, CancellationToken cancellationToken = default)
        {
            return await shiftScheduleDataAccessor.GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(shiftScheduleId, idOfDailyShiftSchedule, cancellationToken);
        }

        /// <summary>
        /// Observers of daily shift schedule events, the third list, delivered to separately from
        /// the other two.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>> observersForChangedDailyShiftSchedules = new List<IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>>();

        public void SubscribeManyDailyShiftScheduleChangedEventObserver(IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>[] observers)
        {
            SubscribeMany(observers);
        }

        public void SubscribeMany(IObserver<IEnumerable<DailyShiftScheduleChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<DailyShiftScheduleChangedEvent>> observer)
        {
            if (!observersForChangedDailyShiftSchedules.Contains(observer))
            {
                observersForChangedDailyShiftSchedules.Add(observer);
            }

            return new Unsubscriber<IEnumerable<DailyShiftScheduleChangedEvent>>(observersForChangedDailyShiftSchedules, observer);
        }

        private void InformObservers(ChangedEventType changedEventType, DailyShiftScheduleDto dailyShiftSchedule)
        {
            CheckUtils.EnsureNotNull(dailyShiftSchedule);

            var changedEvents = new DailyShiftScheduleChangedEvent(changedEventType, dailyShiftSchedule).ToEnumerable();

            InformObservers(changedEvents);
        }

        private void InformObservers(DailyShiftScheduleDto dailyShiftSchedule, DailyShiftScheduleDto oldDailyShiftSchedule)
        {
            CheckUtils.EnsureNotNull(dailyShiftSchedule, oldDailyShiftSchedule);

            // The event carries both the new and the previous version, so observers can compare
            // them.
            var changedEvents = new DailyShiftScheduleChangedEvent(dailyShiftSchedule, oldDailyShiftSchedule).ToEnumerable();

            InformObservers(changedEvents);
        }

        private void InformObservers(IEnumerable<DailyShiftScheduleChangedEvent> changedEvents)
        {
            // Same queued delivery per observer, but only to observers of daily shift schedule
            // events.
            foreach (var observer in observersForChangedDailyShiftSchedules)
            {
                // is executed asynchronously to avoid deadlocks during calling 'OnNext'
                Concurrency.DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for daily shift schedules");
            }
        }

        private void CheckIsDailyShiftScheduleValid(DailyShiftScheduleBaseDto dailyShiftSchedule)
        {
            CheckUtils.EnsureNotNull(dailyShiftSchedule);

            // An empty name is rejected in the same way as a null name.
            if (string.IsNullOrEmpty(dailyShiftSchedule.Name))
            {
                throw new DailyShiftScheduleNotValidException("name is not set");
            }

            // Der Name der Schicht, unter dem Sie in der Übersicht angezeigt wird.Maximal 2 Zeichen sind hierbei möglich (Werktag, Sonntag)
            if (string.IsNullOrEmpty(dailyShiftSchedule.ShortName) || dailyShiftSchedule.ShortName.Length > 2)
            {
                throw new DailyShiftScheduleNotValidException("short name is not set or invalid");
            }

            // The containment rule applies only when both frames are set; if either is missing,
            // the entry passes this check.
            if (dailyShiftSchedule.BookingTimeFrame != null && dailyShiftSchedule.OfficialTimeFrame != null)
            {
                // Both frames are anchored to the same arbitrary day, so HasInside compares them
                // on equal footing. The day chosen does not otherwise affect the result.
                Date exampleDate = new Date(2021, 6, 15);

                var bookingTimeFrame = dailyShiftSchedule.BookingTimeFrame.ToTimeFrame(exampleDate);
                var officialTimeFrame = dailyShiftSchedule.OfficialTimeFrame.ToTimeFrame(exampleDate);

                // For example, a booking frame from 06:00 to 22:00 holds an official frame from
                // 08:00 to 16:00, so it passes; an official frame starting at 05:00 makes this
                // throw, and the message includes both frames.
                if (!bookingTimeFrame.HasInside(officialTimeFrame))
                {
                    throw new DailyShiftScheduleNotValidException($"booking time frame ({dailyShiftSchedule.BookingTimeFrame}) does not contain official time frame ({dailyShiftSchedule.OfficialTimeFrame})");
                }
            }
        }

        private async Task<ObjectManipulabilityDto> GetDailyShiftScheduleManipulabilityWithReasonsAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default)
        {
            // Same three-step derivation as for daily work schedules, starting from the staff
            // groups that use this daily shift schedule.
            var staffGroupIds = await GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(shiftScheduleId, dailyShiftScheduleId, cancellationToken);
            var staffIdsToStaffAssignmentDates = await shiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(shiftScheduleId, staffGroupIds, cancellationToken);

            return await timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(staffIdsToStaffAssignmentDates, cancellationToken);
        }
    }
}
