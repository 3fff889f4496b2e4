/*
 * Validates and creates workflows that supplement a staff member's time bookings for one working
 * day, and reads them back by id or by staff and day. On creation, the DTO is checked first: it
 * must hold 1 to 20 bookings, every booking type must be a defined enum value, the earliest and
 * latest timestamps must pass SupportedLimits, and every timestamp must fall inside the validity
 * period of the staff member's working day for SupplementDate. Only after that is the initial
 * workflow state fetched and the data accessor's create call run through the base class's
 * CreateWithTransactionAsync with the creator id. Reads go straight to the data accessor.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking
{
    public class SupplementTimeBookingsWorkflowCore : BaseWorkflowImplCore<SupplementTimeBookingsWorkflowDto>, ISupplementTimeBookingsWorkflowCore
    {
        /// <summary>
        /// Inclusive upper bound on bookings per workflow: 20 bookings pass, 21 are rejected with
        /// the allowed and actual counts in the message.
        /// </summary>
        private const int maxAmountOfTimeBookingsPerWorkflow = 20;

        private readonly ISupplementTimeBookingsWorkflowDataAccessor supplementTimeBookingsWorkflowDataAccessor;
        private readonly IContractAnalysisCore contractAnalysisCore;

        public SupplementTimeBookingsWorkflowCore(
            IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore,
            IWorkflowTypeLifecycleCore workflowTypeLifecycleCore, 
            WorkflowChangeEventAggregator workflowChangeEventAggregator, 
            ISupplementTimeBookingsWorkflowDataAccessor supplementTimeBookingsWorkflowDataAccessor,
            IContractAnalysisCore contractAnalysisCore)
            : base(workflowStateChangeHistoryCore, workflowTypeLifecycleCore, workflowChangeEventAggregator)
        {
            this.supplementTimeBookingsWorkflowDataAccessor = supplementTimeBookingsWorkflowDataAccessor;
            this.contractAnalysisCore = contractAnalysisCore;
        }

        #region Public

        /// <inheritdoc/>
        public async Task<SupplementTimeBookingsWorkflowDto> CreateAsync(CreateSupplementTimeBookingsWorkflowDto createDto, CancellationToken cancellationToken = default)
        {            
            CheckUtils.EnsureNotNull(createDto);
            // Validation runs before the initial state lookup and the create call, so invalid
            // input throws SupplementTimeBookingsWorkflowInvalidException before anything is
            // written.
            await ValidateCreateDtoAsync(createDto, cancellationToken);

            WorkflowStateType initialState = await GetInitialStateAsync(cancellationToken);

            // The delegate returns the created workflow DTO with the initial state already
            // applied; creatorId goes to the base class alongside it.
            return await CreateWithTransactionAsync(async innerCancellationToken =>
                {
                    return
                        await supplementTimeBookingsWorkflowDataAccessor.CreateAsync(createDto, initialState, cancellationToken);
                },
                createDto.CreatorId, cancellationToken);

        }

        /// <inheritdoc/>
        public Task<SupplementTimeBookingsWorkflowDto> GetAsync(long id,
            CancellationToken cancellationToken = default)
        {
            return supplementTimeBookingsWorkflowDataAccessor.GetAsync(id, cancellationToken);
        }

        /// <inheritdoc/>
        public Task<IEnumerable<SupplementTimeBookingsWorkflowDto>> GetAsync(long staffId, Date workingDay,
            CancellationToken cancellationToken = default)
        {
            // May return several workflows, since more than one supplement workflow can exist for
            // the same staff member and working day.
            return supplementTimeBookingsWorkflowDataAccessor.GetAsync(staffId, workingDay, cancellationToken);
        }

        #endregion

        #region Protected

        protected override WorkflowType GetWorkflowType()
        {
            return WorkflowType.SupplementTimeBookings;
        }

        #endregion

        #region Private

        private async Task ValidateCreateDtoAsync(CreateSupplementTimeBookingsWorkflowDto createDto, CancellationToken cancellationToken = default)
        {
            // Checked again because ValidateCreateDtoAsync dereferences createDto throughout and
            // does not depend on the caller's check.
            CheckUtils.EnsureNotNull(createDto);

            // A null or empty list is rejected here, which also guarantees that First and Last
            // below have an element to return.
            if (createDto.TimeBookings == null || createDto.TimeBookings.Empty())
            {
                throw new SupplementTimeBookingsWorkflowInvalidException("at least one time booking to supplement must be existing");
            }

            int amountOfTimeBookings = createDto.TimeBookings.Count();
            if (amountOfTimeBookings > maxAmountOfTimeBookingsPerWorkflow)
            {
                throw new SupplementTimeBookingsWorkflowInvalidException($"max amount of time bookings to supplement exceeded (allowed: {maxAmountOfTimeBookingsPerWorkflow} actual: {amountOfTimeBookings})");
            }

            // Distinct means each booking type is checked once; IsDefined rejects integers cast to
            // the enum that match no declared member.
            if (!createDto.TimeBookings.Select(timeBooking => timeBooking.BookingType).Distinct().All(bookingType => EnumUtils.IsDefined(bookingType)))
            {
                throw new SupplementTimeBookingsWorkflowInvalidException("at least one booking type is invalid");
            }

            // Sorting makes the first element the earliest and the last the latest; for bookings
            // at 08:00, 12:00 and 17:00, only 08:00 and 17:00 are passed to SupportedLimits.
            List<DateTime> amountedTimestamps = createDto.TimeBookings.Select(timeBooking => timeBooking.Timestamp.DateTime)
                .OrderBy(timestamp => timestamp)
                .ToList();

            DateTime firstTimestamp = amountedTimestamps.First();
            DateTime lastTimestamp = amountedTimestamps.Last();

            foreach (DateTime timestamp in new[] { firstTimestamp, lastTimestamp})
            {
                if (!SupportedLimits.IsTimeBookingTimestampSupported(timestamp))
                {
                    throw new SupplementTimeBookingsWorkflowInvalidException($"timestamp of time bookings to supplement is not supported (staff id: {createDto.StaffId}, timestamp: {timestamp})");
                }
            }

            // The working day comes from the staff member's contract analysis for SupplementDate,
            // not from the booking timestamps, so the timestamps may lie outside that date's
            // calendar day as long as they are inside its validity period.
            WorkingDayDefinitionDto workingDayDefinitionDto = await contractAnalysisCore.GetWorkingDayDefinitionAsync(createDto.StaffId, createDto.SupplementDate, cancellationToken);
            if (!workingDayDefinitionDto.IsValid)
            {
                throw new SupplementTimeBookingsWorkflowInvalidException($"the working day to supplement time bookings {createDto.SupplementDate} of staff with id {createDto.StaffId} is not valid");
            }

            ITimeFrame workingDayValidityTimePeriod = workingDayDefinitionDto.ValidityTimePeriod;
            // Every booking, not just the extremes, must be inside the period; a single booking
            // outside it makes the whole workflow invalid.
            foreach (TimeBookingOfWorkflowToSupplementDto timeBooking in createDto.TimeBookings)
            {
                if (!workingDayValidityTimePeriod.HasInside(timeBooking.Timestamp.DateTime))
                {
                    throw new SupplementTimeBookingsWorkflowInvalidException($"time booking to supplement with timestamp {timeBooking.Timestamp} of staff with id {createDto.StaffId} is not on working day {createDto.SupplementDate}");
                }
            }
        }

        #endregion

    }
}
