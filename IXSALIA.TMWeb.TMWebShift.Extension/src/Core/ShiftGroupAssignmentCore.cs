/*
 * Manages which shift group a staff member has within a shift schedule, stored as assignments that
 * each begin on a start date; the group in force on a given day is looked up from those
 * assignments. Reads go straight to the data accessor. Each write first checks that the staff
 * member's time account is open for the affected working day, then stores the change and notifies
 * subscribed observers with an Added or Deleted event. Overwriting and single-day assignment run
 * inside ReadCommitted transactions, and an overwrite is a delete followed by a create. A further
 * query combines shift group assignments with contract assignments to find, for each staff member,
 * the first date on which one of the given groups applied under a contract that uses the schedule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core;

public class ShiftGroupAssignmentCore : TransactionCore, IShiftGroupAssignmentCore, ITMWebObservable<IEnumerable<ShiftGroupAssignmentChangedEvent>>
{
    private readonly IShiftGroupAssignmentDataAccessor shiftGroupAssignmentDataAccessor;

    private readonly ITimeAccountManagementCore timeAccountManagementCore;

    private readonly IContractCore contractCore;

    /// <summary>
    /// Holds each observer once, because Subscribe checks Contains before adding. The same list is
    /// handed to every Unsubscriber, so disposing one removes its observer from here.
    /// </summary>
    private readonly IList<IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>>> observers = [];

    public ShiftGroupAssignmentCore(
        IShiftGroupAssignmentDataAccessor shiftGroupAssignmentDataAccessor,
        ITimeAccountManagementCore timeAccountManagementCore,
        IContractCore contractCore)
    {
        this.shiftGroupAssignmentDataAccessor = shiftGroupAssignmentDataAccessor;
        this.timeAccountManagementCore = timeAccountManagementCore;
        this.contractCore = contractCore;
    }

    public Task<IEnumerable<GetShiftGroupAssignmentDto>> GetAllForShiftScheduleAndStaffAsync(
        long shiftScheduleId,
        long staffId,
        CancellationToken cancellationToken = default)
    {
        return shiftGroupAssignmentDataAccessor.GetAllForShiftScheduleAndStaffAsync(shiftScheduleId, staffId, cancellationToken);
    }

    public Task<GetShiftGroupAssignmentDto> GetSingleAsync(long id, CancellationToken cancellationToken = default)
    {
        return shiftGroupAssignmentDataAccessor.GetSingleAsync(id, cancellationToken);
    }

    public async Task<GetShiftGroupAssignmentDto> CreateAsync(CreateShiftGroupAssignmentDto createDto, CancellationToken cancellationToken = default)
    {
        // Assignments are unique per staff member, schedule and start date, so a second assignment
        // with the same start date is rejected even when its shift group differs.
        if (await shiftGroupAssignmentDataAccessor.IsAssignmentExistingAsync(
                createDto.StaffId,
                createDto.ShiftScheduleId,
                createDto.StartOfAssignment,
                cancellationToken))
        {
            throw new ShiftGroupAssignmentAlreadyExistingException(
                createDto.StaffId,
                createDto.ShiftScheduleId,
                createDto.StartOfAssignment);
        }

        // Awaited before the write, so if this check throws, nothing is stored and no observer is
        // informed.
        await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(
            createDto.StaffId,
            createDto.StartOfAssignment,
            cancellationToken);

        GetShiftGroupAssignmentDto addedShiftGroupAssignment = await shiftGroupAssignmentDataAccessor.CreateAsync(
            createDto,
            cancellationToken);
        // Observers receive the DTO returned by the accessor, not the incoming create DTO.
        InformObserver(ChangedEventType.Added, addedShiftGroupAssignment);
        return addedShiftGroupAssignment;
    }

    public async Task<GetShiftGroupAssignmentDto> CreateOrOverwriteAsync(
        CreateShiftGroupAssignmentDto createDto,
        CancellationToken cancellationToken = default)
    {
        // The transaction wraps the delete and the create that follows it, so both happen
        // together.
        return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(
                async () => { return await CreateOrOverwriteWithoutTransactionAsync(createDto, cancellationToken); });
    }

    private async Task<GetShiftGroupAssignmentDto> CreateOrOverwriteWithoutTransactionAsync(
        CreateShiftGroupAssignmentDto createDto,
        CancellationToken cancellationToken)
    {
        CheckUtils.EnsureNotNull(createDto);

        // Looks up the assignment by the same key (staff, schedule, start date) that CreateAsync
        // rejects as a duplicate.
        GetShiftGroupAssignmentDto? existingAssignment = await shiftGroupAssignmentDataAccessor
            .GetAssignmentByAttributesAsync(createDto.StaffId, 
                createDto.ShiftScheduleId, 
                createDto.StartOfAssignment, 
                cancellationToken);
        if (existingAssignment != null)
        {
            // Goes through DeleteSingleAsync rather than the accessor, so the time account check
            // runs and observers get a Deleted event before the Added event from CreateAsync.
            await DeleteSingleAsync(existingAssignment.Id, cancellationToken);
        }

        // With any clashing assignment removed above, the existence check in CreateAsync no longer
        // finds a duplicate.
        return await CreateAsync(createDto, cancellationToken);
    }

    public async Task<GetShiftGroupAssignmentDto> DeleteSingleAsync(
        long id,
        CancellationToken cancellationToken = default)
    {
        // Loads the assignment first because the time account check needs its staff id and start
        // date.
        GetShiftGroupAssignmentDto shiftGroupAssignmentToDelete = await GetSingleAsync(id, cancellationToken);

        await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(
            shiftGroupAssignmentToDelete.Staff.Id,
            shiftGroupAssignmentToDelete.StartOfAssignment,
            cancellationToken);

        GetShiftGroupAssignmentDto deletedShiftGroupAssignment = await shiftGroupAssignmentDataAccessor.DeleteSingleAsync(
            id,
            cancellationToken);
        // The event carries the DTO returned by the accessor's delete.
        InformObserver(ChangedEventType.Deleted, deletedShiftGroupAssignment);
        return deletedShiftGroupAssignment;
    }

    public Task<ShiftGroupAssignmentsForStaffAndShiftSchedule> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(
        long staffId,
        long shiftScheduleId,
        CancellationToken cancellationToken = default)
    {
        return shiftGroupAssignmentDataAccessor.GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(staffId, shiftScheduleId, cancellationToken);
    }

    public Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(
        IEnumerable<long> staffIds,
        IEnumerable<long> shiftScheduleIds,
        IDateFrame workingDays,
        CancellationToken cancellationToken = default)
    {
        return shiftGroupAssignmentDataAccessor.GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(
            staffIds,
            shiftScheduleIds,
            workingDays,
            cancellationToken);
    }

    public Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(
        long shiftScheduleId, IDateFrame? workingDays = default,
        CancellationToken cancellationToken = default)
    {
        return shiftGroupAssignmentDataAccessor.GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(
            shiftScheduleId,
            workingDays,
            cancellationToken);
    }

    public Task AssignForSingleDateAsync(
        long staffId,
        long shiftScheduleId,
        long? shiftGroupId,
        Date date,
        bool isOverwriting,
        CancellationToken cancellationToken = default)
    {
        // Runs the whole change, including the follow-up entry for the next day, inside one
        // ReadCommitted transaction.
        return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
            .ExecuteWithTransactionAsync(async () =>
            {
                await AssignForSingleDateWithoutTransactionAsync(
                    staffId,
                    shiftScheduleId,
                    shiftGroupId,
                    date,
                    isOverwriting,
                    cancellationToken);
            });
    }

    private async Task AssignForSingleDateWithoutTransactionAsync(
        long staffId,
        long shiftScheduleId,
        long? shiftGroupId,
        Date date,
        bool isOverwriting,
        CancellationToken cancellationToken = default)
    {        
        // This snapshot is read before anything is written, so every later lookup on it reflects
        // the state before this call.
        ShiftGroupAssignmentsForStaffAndShiftSchedule shiftGroupAssignments = await
            GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(staffId, shiftScheduleId, cancellationToken);
        // A null group id is a valid value here and is passed on unchanged to the new assignment.
        long? assignedShiftGroup = shiftGroupAssignments.GetIdOfAssignedShiftGroup(date);

        // Comparing two long? values treats null and null as equal, so re-assigning the same
        // group, or no group where none is assigned, changes nothing and raises no events.
        if (assignedShiftGroup == shiftGroupId)
        {
            return;
        }

        // With isOverwriting, an assignment that already starts on this date is replaced; without
        // it, CreateAsync throws for it.
        if (isOverwriting)
        {
            await CreateOrOverwriteAsync(new CreateShiftGroupAssignmentDto
            {
                StaffId = staffId,
                ShiftScheduleId = shiftScheduleId,
                ShiftGroupId = shiftGroupId,
                StartOfAssignment = date,
            }, cancellationToken);
        }
        else
        {
            await CreateAsync(new CreateShiftGroupAssignmentDto
            {
                StaffId = staffId,
                ShiftScheduleId = shiftScheduleId,
                ShiftGroupId = shiftGroupId,
                StartOfAssignment = date,
            }, cancellationToken);
        }        

        // Limits the change to one day. For example, if group 5 applies from 1 January onward and
        // group 7 is assigned on 3 March, an assignment back to group 5 is added for 4 March. The
        // group for the next day is read from the pre-write snapshot, so the new assignment does
        // not affect it.
        Date nextDate = date.AddDay();
        long? assignedShiftGroupOnNextDate = shiftGroupAssignments.GetIdOfAssignedShiftGroup(nextDate);
        // Nothing is added when the next day already has the new group (the two days then share
        // it), or when an assignment already starts on that date and so decides the next day by
        // itself.
        if (assignedShiftGroupOnNextDate != shiftGroupId
            &&  await shiftGroupAssignmentDataAccessor.IsAssignmentExistingAsync(
                staffId,
                shiftScheduleId,
                nextDate,
                cancellationToken) == false)
        {
            if (isOverwriting)
            {
                await CreateOrOverwriteAsync(new CreateShiftGroupAssignmentDto
                {
                    StaffId = staffId,
                    ShiftScheduleId = shiftScheduleId,
                    ShiftGroupId = assignedShiftGroupOnNextDate,
                    StartOfAssignment = nextDate,
                }, cancellationToken);
            }
            else
            {
                await CreateAsync(new CreateShiftGroupAssignmentDto
                {
                    StaffId = staffId,
                    ShiftScheduleId = shiftScheduleId,
                    ShiftGroupId = assignedShiftGroupOnNextDate,
                    StartOfAssignment = nextDate,
                }, cancellationToken);          
            }            
        }
    }

    ///<inheritdoc cref="IShiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(long,long,System.Threading.CancellationToken)"/>
    public Task<IDictionary<long, Date>> GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
        long shiftScheduleId,
        long shiftGroupId,
        CancellationToken cancellationToken = default)
    {
        // Wraps the single id in a sequence and delegates to the overload that takes several ids.
        return GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(shiftScheduleId, shiftGroupId.ToEnumerable(), cancellationToken);
    }

    ///<inheritdoc cref="IShiftGroupAssignmentCore.GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(long,System.Collections.Generic.IEnumerable{long},System.Threading.CancellationToken)"/>
    public async Task<IDictionary<long, Date>> GetFirstDateOfAssignmentOfShiftGroupToStaffAsync(
        long shiftScheduleId,
        IEnumerable<long> shiftGroupIds,
        CancellationToken cancellationToken = default)
    {
        // Without any contract that uses this schedule, no staff member can qualify, so the result
        // is an empty dictionary and the assignment lookups are skipped.
        IEnumerable<long>contractsWithShiftSchedule =
            await shiftGroupAssignmentDataAccessor.GetContractsWithShiftScheduleAsync(
                shiftScheduleId,
                cancellationToken);
        if (contractsWithShiftSchedule.Empty())
        {
            return new Dictionary<long, Date>();
        }

        // Passes no date frame, so the staff members' assignments are loaded without a date limit.
        IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule> allShiftGroupAssignments =
            await GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(
                shiftScheduleId,
                default,
                cancellationToken);  

        // Keeps only staff members to whom at least one of the requested groups was ever assigned.
        // The result is materialized so that the emptiness check and the loop below do not
        // evaluate the filter again.
        IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule> relevantShiftGroupAssignmentsOfStaff = allShiftGroupAssignments
            .Where(assignments => assignments.IsAnyProvidedShiftGroupAssignedAnytime(shiftGroupIds))
            .ToList();
        if (relevantShiftGroupAssignmentsOfStaff.Empty())
        {
            return new Dictionary<long, Date>();
        }

        // Contracts are only fetched for the staff members that remain after filtering.
        IEnumerable<long> staffIdsOfRelevantGroupShiftAssignments = relevantShiftGroupAssignmentsOfStaff
            .Select(x => x.StaffId)
            .Distinct()
            .ToList();

        // Groups the flat contract assignments by staff id, giving one DTO per staff member
        // holding all of that staff member's contract assignments.
        IEnumerable<MinimalContractAssignmentsOfStaffDto> minimalContractAssignments = (
            await contractCore.GetMinimalContractAssignmentsOfStaffAsync(
                staffIdsOfRelevantGroupShiftAssignments,
                cancellationToken))
            .ToLookup(contractAssignment => contractAssignment.StaffId)
            .Select(groupedContractAssignments => new MinimalContractAssignmentsOfStaffDto(
                groupedContractAssignments.Key,
                groupedContractAssignments))
            .ToList();

        IDictionary<long, Date> firstAssignmentDatesOfStaff = new Dictionary<long, Date>();
        foreach(ShiftGroupAssignmentsForStaffAndShiftSchedule shiftGroupAssignment in relevantShiftGroupAssignmentsOfStaff)
        {
            long staffId = shiftGroupAssignment.StaffId;
            // A staff member with no contract assignments gets null here and is left out of the
            // result.
            MinimalContractAssignmentsOfStaffDto correspondingContractAssignments = minimalContractAssignments
                .FirstOrDefault(x => x.StaffId == staffId);
            if (correspondingContractAssignments != null)
            {
                // Dates are taken in the order the helper yields them. The first date on which the
                // staff member's contract uses this schedule is stored, and the break stops the
                // search for that staff member.
                foreach (Date possibleFirstAssignment in GetPossibleDatesForFirstAssignmentOfProvidedShiftGroups(shiftGroupIds, shiftGroupAssignment, correspondingContractAssignments))
                {
                    // A day with no contract, or with a contract that does not use the schedule,
                    // is skipped, and the next candidate date is tried.
                    long? contractId = correspondingContractAssignments.GetIdOfAssignedContract(possibleFirstAssignment);
                    if (contractId is not null && contractsWithShiftSchedule.Contains(contractId.Value))
                    {
                        // Uses the indexer, so if the same staff id appears twice in the list, the
                        // later entry replaces the earlier one.
                        firstAssignmentDatesOfStaff[staffId] = possibleFirstAssignment;
                        break;
                    }
                }
            }
        }
        return firstAssignmentDatesOfStaff;
    }

    private IEnumerable<Date> GetPossibleDatesForFirstAssignmentOfProvidedShiftGroups(
        IEnumerable<long> shiftGroupIds,
        ShiftGroupAssignmentsForStaffAndShiftSchedule shiftGroupAssignments,
        MinimalContractAssignmentsOfStaffDto contractAssignments)
    {
        // The lower bound is the later of the first contract start and the first shift group start
        // when both exist; otherwise it is whichever exists. For example, a first contract start
        // on 1 February and a first group start on 10 January give 1 February.
        Date? minStart = contractAssignments.GetStartOfFirstAssignment() is Date minContractStart 
            && shiftGroupAssignments.GetStartOfFirstAssignment() is Date minShiftGroupStart

            ? minContractStart.Max(minShiftGroupStart)
            : contractAssignments.GetStartOfFirstAssignment() is Date min1 
                ? min1 
                : shiftGroupAssignments.GetStartOfFirstAssignment() is Date min2
                    ? min2
                    : null;

        // The upper bound is the later of the last contract start and the last shift group start
        // when both exist; otherwise it is whichever exists. Days after the last start of either
        // kind lie outside the frame.
        Date? maxEnd = contractAssignments.GetStartOfLastAssignment() is Date maxContractEnd && shiftGroupAssignments.GetStartOfLastAssignment() is Date maxShiftGroupEnd
            ? maxContractEnd.Max(maxShiftGroupEnd)
            : contractAssignments.GetStartOfLastAssignment() is Date max1 ? max1 : shiftGroupAssignments.GetStartOfLastAssignment() is Date max2 ? max2 : null;

        // If either bound is missing, there is no frame to search and the staff member gets no
        // candidate dates.
        if (minStart == null || maxEnd == null)
        {
            return Enumerable.Empty<Date>();
        }

        // Asks the assignments which days inside the frame have one of the requested groups; those
        // days are the candidates checked against the contracts.
        return shiftGroupAssignments.GetDatesWithAnyAssignedProvidedShiftGroups(shiftGroupIds, new DateFrame((Date)minStart, (Date)maxEnd));
    }

    ///<inheritdoc cref="ITMWebObservable{IEnumerable{ShiftGroupAssignmentChangedEvent}}.SubscribeMany(IObserver{IEnumerable{ShiftGroupAssignmentChangedEvent}}[])"/>
    public void SubscribeMany(IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>>[] observers)
    {
        // Each observer goes through Subscribe, so duplicates are ignored. The unsubscribers
        // Subscribe returns are discarded here.
        foreach (IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>> observer in observers)
        {
            Subscribe(observer);
        }
    }

    ///<inheritdoc cref="ITMWebObservable{IEnumerable{ShiftGroupAssignmentChangedEvent}}.Subscribe(IObserver{IEnumerable{ShiftGroupAssignmentChangedEvent}})"/>
    public IDisposable Subscribe([NotNull] IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>> observer)
    {
        // An observer that is already present is not added again, but it still gets a new
        // Unsubscriber.
        if (!observers.Contains(observer))
        {
            observers.Add(observer);
        }

        return new Unsubscriber<IEnumerable<ShiftGroupAssignmentChangedEvent>>(observers, observer);
    }

    private void InformObservers(
        ChangedEventType changedEvent,
        IEnumerable<GetShiftGroupAssignmentDto> shiftGroupAssignments)
    {
        // A null sequence is rejected here, before any observer is notified.
        CheckUtils.EnsureNotNull(shiftGroupAssignments);

        // Materialized once, so every observer receives the same list of events rather than a
        // query it would evaluate again.
        IEnumerable<ShiftGroupAssignmentChangedEvent> changedEvents = shiftGroupAssignments
            .Select(x => new ShiftGroupAssignmentChangedEvent(changedEvent, x))
            .ToList();

        foreach (IObserver<IEnumerable<ShiftGroupAssignmentChangedEvent>> observer in observers)
        {
            // Each observer's OnNext is handed to DefaultTaskScheduler.StartNew and is not
            // awaited, so the create or delete that raised the event returns without waiting for
            // observers.
            DefaultTaskScheduler.StartNew(() => { observer.OnNext(changedEvents); }, "observer pattern for shift group assignment");
        }
    }

    private void InformObserver(ChangedEventType changedEvent, GetShiftGroupAssignmentDto shiftGroupAssignment)
    {
        CheckUtils.EnsureNotNull(shiftGroupAssignment);
        // Wraps the single assignment so that observers always receive a sequence of events, here
        // with one element.
        InformObservers(changedEvent, shiftGroupAssignment.ToEnumerable());
    }
}
