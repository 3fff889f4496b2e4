/*
 * Manages workflows that ask for a set of time bookings to be deleted: it creates them after
 * checking the requested bookings, reads them back, and works out which bookings of a staff
 * member's working day may still go into a new one. CreateAsync runs validation first, which
 * resolves the working day from the bookings, then fetches the inherited initial state, and only
 * then hands the data accessor call to the inherited CreateWithTransactionAsync along with the
 * creator id. GetPossibleTimeBookingsForWorkflowCreationAsync combines the contract analysis
 * working day definition with the existing deletion workflows of that day, so that a booking
 * already held by a workflow is not offered again.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking;

/// <summary>
/// WorkflowCore
/// </summary>
public class DeleteTimeBookingsWorkflowCore : BaseWorkflowImplCore<DeleteTimeBookingsWorkflowDto>, IDeleteTimeBookingsWorkflowCore
{
    /// <summary>
    /// Upper bound on booking ids in one create request; a request with 21 entries is rejected in
    /// ValidateCreateDtoAsync, and repeated ids count toward it.
    /// </summary>
    private const int maxAmountOfTimeBookingsPerWorkflow = 20;
    private readonly IDeleteTimeBookingsWorkflowDataAccessor deleteTimeBookingsWorkflowDataAccessor;
    private readonly IGetTimeBookingCore getTimeBookingCore;
    private readonly IContractAnalysisCore contractAnalysisCore;

    public DeleteTimeBookingsWorkflowCore(IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore, IWorkflowTypeLifecycleCore workflowTypeLifecycleCore, WorkflowChangeEventAggregator workflowChangeEventAggregator, IDeleteTimeBookingsWorkflowDataAccessor deleteTimeBookingsWorkflowDataAccessor, IGetTimeBookingCore getTimeBookingCore, IContractAnalysisCore contractAnalysisCore) : base(workflowStateChangeHistoryCore, workflowTypeLifecycleCore, workflowChangeEventAggregator)
    {
        this.deleteTimeBookingsWorkflowDataAccessor = deleteTimeBookingsWorkflowDataAccessor;
        this.getTimeBookingCore = getTimeBookingCore;
        this.contractAnalysisCore = contractAnalysisCore;
    }

    public async Task<DeleteTimeBookingsWorkflowDto> CreateAsync(CreateDeleteTimeBookingsWorkflowDto createDto, CancellationToken cancellationToken = default)
    {
        // Validation comes before the state lookup and the write, so an invalid request throws
        // before anything is stored; the returned date is the working day saved with the workflow.
        var workingDay = await this.ValidateCreateDtoAsync(createDto, cancellationToken);
        var initialState = await this.GetInitialStateAsync(cancellationToken);
        return await this.CreateWithTransactionAsync(async innerCancellationToken => 
            await this.deleteTimeBookingsWorkflowDataAccessor.CreateAsync(createDto, initialState, workingDay, innerCancellationToken), createDto.CreatorId, cancellationToken);
    }
    
    public Task<DeleteTimeBookingsWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
    {
        return this.deleteTimeBookingsWorkflowDataAccessor.GetAsync(id, cancellationToken);
    }

    public Task<IEnumerable<DeleteTimeBookingsWorkflowDto>> GetAsync(long staffId, Itenso.TimePeriod.Date workingDay, CancellationToken cancellationToken = default)
    {
        return this.deleteTimeBookingsWorkflowDataAccessor.GetAsync(staffId, workingDay, cancellationToken);
    }
    
    public async Task<(IEnumerable<TimeBookingDto>, WorkingDayDefinitionDto)> GetPossibleTimeBookingsForWorkflowCreationAsync(long staffId, Itenso.TimePeriod.Date workingDay, CancellationToken cancellationToken = default)
    {
        var workingDayDefinition = await this.contractAnalysisCore.GetWorkingDayDefinitionAsync(staffId, workingDay, cancellationToken);
        IEnumerable<TimeBookingDto> possibleTimeBookings;
        if (workingDayDefinition.IsValid)
        {
            // Only workflows that are both concluded and rejected give their bookings back;
            // pending workflows and concluded approved ones keep theirs.
            var deletionWorkflows = (await this.GetAsync(staffId, workingDay, cancellationToken))
                .Where(workflow => !(workflow.State == WorkflowStateType.Concluded && workflow.ResultType == WorkflowResultType.Rejected));
            // Ids of every booking still held by a remaining workflow, whatever its state, not
            // only concluded ones.
            var idsOfTimeBookingsOfConcludedWorkflows = deletionWorkflows.SelectMany(workflow => workflow.TimeBookings)
                .Select(timeBooking => timeBooking.Id)
                .ToList();
            // Non-deleted bookings of this one staff member inside the working day's validity
            // period, minus the held ones. Example: bookings 1, 2 and 3; a workflow in examination
            // holds 2 and a rejected concluded one holds 3, so 1 and 3 are returned.
            possibleTimeBookings = (await this.getTimeBookingCore.GetTimeBookingsAsync(
                workingDayDefinition.ValidityTimePeriod,
                staffId.ToEnumerable(),
                TimeBookingDeletionStateForFiltering.NotDeleted,
                cancellationToken)).Where(timeBooking => !idsOfTimeBookingsOfConcludedWorkflows.Contains(timeBooking.Id))
                .ToList();
        }
        else
        {
            // On an invalid working day no bookings are offered, but the definition is still
            // returned so the caller can inspect it.
            possibleTimeBookings = Enumerable.Empty<TimeBookingDto>();
        }

        return (possibleTimeBookings, workingDayDefinition);
    }

    protected override WorkflowType GetWorkflowType()
    {
        return WorkflowType.DeleteTimeBookings;
    }

    /// <summary>
    /// Checks are ordered: presence, the count limit, the working day of the first booking, same
    /// day for the rest, a single staff member, then not already deleted. The first failure throws
    /// DeleteTimeBookingsWorkflowInvalidException.
    /// </summary>
    private async Task<Date> ValidateCreateDtoAsync(CreateDeleteTimeBookingsWorkflowDto createDto, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(createDto);
        if (createDto.TimeBookings == null || createDto.TimeBookings.Empty())
        {
            throw new DeleteTimeBookingsWorkflowInvalidException("at least one time booking to delete must be existing");
        }

        var amountOfTimeBookingsToSupplement = createDto.TimeBookings.Count();
        if (amountOfTimeBookingsToSupplement > maxAmountOfTimeBookingsPerWorkflow)
        {
            throw new DeleteTimeBookingsWorkflowInvalidException($"max amount of time bookings to supplement exceeded (allowed: {maxAmountOfTimeBookingsPerWorkflow} actual: {amountOfTimeBookingsToSupplement})");
        }
        
        var timeBookings = await this.getTimeBookingCore.GetTimeBookingsByIdsAsync(createDto.TimeBookings, cancellationToken);
        // First throws if the lookup returns no bookings for the given ids; the order of the
        // results, and so which booking fixes the working day, depends on
        // GetTimeBookingsByIdsAsync.
        var firstTimeBooking = timeBookings.First();
        // The working day is derived from the first booking's staff and calculation timestamp, and
        // it is the reference for every other booking.
        var workingDayDefinition = await this.contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(firstTimeBooking.StaffId, firstTimeBooking.CalculationTimestamp.DateTime, cancellationToken);
        if (workingDayDefinition.IsValid == false)
        {
            throw new DeleteTimeBookingsWorkflowInvalidException($"time booking with id {firstTimeBooking.Id} is on invalid working day {workingDayDefinition.Date}");
        }

        if (timeBookings.Count() > 1)
        {
            foreach (var timeBooking in timeBookings.Skip(1))
            {
                // A booking outside the first booking's validity period fails here, whether it
                // lies on another day or on an invalid one.
                if (workingDayDefinition.ValidityTimePeriod.HasInside(timeBooking.CalculationTimestamp.DateTime) == false)
                {
                    throw new DeleteTimeBookingsWorkflowInvalidException($"time booking with id {timeBooking.Id} is on another working day as a previous time booking or on a invalid working day");
                }
            }
        }

        // This staff check runs after the day check, so the day was resolved with the first
        // booking's staff even when other staff members are involved.
        var involvedStaffIds = timeBookings.Select(timeBooking => timeBooking.StaffId).Distinct().ToList();
        if (involvedStaffIds.Count() != 1)
        {
            throw new DeleteTimeBookingsWorkflowInvalidException($"more than one staff is referenced by the time bookings (ids of referened staff: {string.Join(", ", involvedStaffIds)})");
        }
        
        foreach (var timeBooking in timeBookings)
        {
            if (timeBooking.IsDeleted)
            {
                throw new DeleteTimeBookingsWorkflowInvalidException($"time booking with id {timeBooking.Id} is already deleted");
            }
        }

        return workingDayDefinition.Date;
    }
}
