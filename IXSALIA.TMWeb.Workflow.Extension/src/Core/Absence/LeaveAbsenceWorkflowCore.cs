/*
 * Creates and reads leave absence workflows. CreateAsync validates the request first, so a
 * rejected request throws before the initial state is looked up or the creation delegate runs. It
 * then hands the accessor call and the creator id to the inherited CreateWithTransactionAsync.
 * Validation checks the day evaluation type and the declared leave days. It requires the absence
 * to start no earlier than the first day of the previous calendar month, and it caps the declared
 * days by the number of dates. The default absence cause comes from the global workflow settings
 * rather than from the accessor.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public class LeaveAbsenceWorkflowCore
        : BaseWorkflowImplCore<LeaveAbsenceWorkflowDto>, ILeaveAbsenceWorkflowCore
    {
        private readonly ILeaveAbsenceWorkflowDataAccessor leaveAbsenceWorkflowDataAccessor;
        /// <summary>
        /// Read on every GetDefaultAbsenceCauseAsync call; nothing from it is cached here.
        /// </summary>
        private readonly IGlobalWorkflowSettingsCore globalWorkflowSettingsCore;

        public LeaveAbsenceWorkflowCore(IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore, IWorkflowTypeLifecycleCore workflowTypeLifecycleCore,
            IGlobalWorkflowSettingsCore globalWorkflowSettingsCore, WorkflowChangeEventAggregator workflowChangeEventAggregator, ILeaveAbsenceWorkflowDataAccessor leaveAbsenceWorkflowDataAccessor)
            : base(workflowStateChangeHistoryCore,
                workflowTypeLifecycleCore, workflowChangeEventAggregator)
        {
            this.leaveAbsenceWorkflowDataAccessor = leaveAbsenceWorkflowDataAccessor;
            this.globalWorkflowSettingsCore = globalWorkflowSettingsCore;
        }

        public async Task<LeaveAbsenceWorkflowDto> CreateAsync(CreateLeaveAbsenceWorkflowDto createDto, CancellationToken cancellationToken = default)
        {
            ValidateCreateDto(createDto);

            // The state is awaited once, before the creation delegate is built, and the delegate
            // captures it.
            var initialState = await GetInitialStateAsync(cancellationToken);

            return await CreateWithTransactionAsync(async (_) =>
            {
                return await leaveAbsenceWorkflowDataAccessor.CreateAsync(createDto, initialState, cancellationToken);
            }, createDto.CreatorId, cancellationToken);
        }

        public Task<LeaveAbsenceWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
        {
            return leaveAbsenceWorkflowDataAccessor.GetAsync(id, cancellationToken);
        }

        protected override TMWebModel.Workflow.WorkflowType GetWorkflowType()
        {
            return TMWebModel.Workflow.WorkflowType.CreateLeaveAbsence;
        }

        private void ValidateCreateDto(CreateLeaveAbsenceWorkflowDto createDto)
        {
            CheckUtils.EnsureNotNull(createDto);

            if (!EnumUtils.IsDefined(createDto.DayEvaluation))
            {
                throw new LeaveAbsenceWorkflowInvalidException("day evaluation type is invalid");
            }

            if (!LeaveUtils.AreLeaveDaysDeclarationValid(createDto.ExpectedLeaveDays))
            {
                throw new LeaveAbsenceWorkflowInvalidException($"the expected leave days are invalid: {createDto.ExpectedLeaveDays}");
            }

            // DateTime.Now is local time. Year and month are taken from the shifted value, which
            // handles the year boundary: in January the limit becomes the first day of December of
            // the previous year. On any day of a month, the limit is day 1 of the month before.
            var maximalDaysInThePast = DateTime.Now.AddMonths(-1);
            var firstDateOfMaximalDaysInThePast = new Itenso.TimePeriod.Date(maximalDaysInThePast.Year, maximalDaysInThePast.Month, 1);

            // Only the first date is checked, and the comparison is strict, so an absence starting
            // exactly on the limit passes.
            if (createDto.Dates.FirstDate < firstDateOfMaximalDaysInThePast)
            {
                throw new LeaveAbsenceWorkflowInvalidException($"the first date of the absence to create ({createDto.Dates.FirstDate}) is before the first date of the previous calendar month ({firstDateOfMaximalDaysInThePast})");
            }

            double maximalLeaveDays;

            switch (createDto.DayEvaluation)
            {
                case LeaveDayAppraisalForWorkflowType.Full:
                    maximalLeaveDays = createDto.Dates.DateCount;
                    break;

                case LeaveDayAppraisalForWorkflowType.Half:
                    // The cast avoids integer division: three dates allow 1.5 half days, not 1.
                    maximalLeaveDays = (double)createDto.Dates.DateCount / 2;
                    break;

                default:
                    // Reached by values that passed the IsDefined check but are neither Full nor
                    // Half.
                    throw new NotSupportedException($"not supported for {createDto.DayEvaluation}");
            }

            // Equal values pass: with Half and four dates the cap is 2, so 2 is accepted and 2.5
            // rejected.
            if (createDto.ExpectedLeaveDays > maximalLeaveDays)
            {
                throw new LeaveAbsenceWorkflowInvalidException("the expected leave days are higher than the maximal needed leave days for the absence to create " +
                    $"(dates = {createDto.Dates}, day evaluation type = {createDto.DayEvaluation}, expected leave days = {createDto.ExpectedLeaveDays})");
            }
        }

        public async Task<AbsenceCauseDto> GetDefaultAbsenceCauseAsync(CancellationToken cancellationToken = default)
        {
            var globalWorkflowSettings = await globalWorkflowSettingsCore.GetAsync(cancellationToken);

            return globalWorkflowSettings.Absence.Leave.DefaultAbsenceCause;
        }
    }
}
