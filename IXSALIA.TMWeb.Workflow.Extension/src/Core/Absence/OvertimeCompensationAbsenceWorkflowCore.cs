/*
 * Creates and reads overtime compensation absence workflows, following the same create sequence as
 * the leave core: validate, resolve the initial state, then pass the accessor call and the creator
 * id to the inherited CreateWithTransactionAsync. Validation here only rejects a null request and
 * an absence that starts before the first day of the previous calendar month. There is no check on
 * day evaluation or day counts. The default absence cause is read from the overtime compensation
 * section of the global workflow settings.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public class OvertimeCompensationAbsenceWorkflowCore
        : BaseWorkflowImplCore<OvertimeCompensationWorkflowDto>, IOvertimeCompensationAbsenceWorkflowCore
    {
        private readonly IOvertimeCompensationAbsenceWorkflowDataAccessor overtimeCompensationAbsenceWorkflowDataAccessor;
        private readonly IGlobalWorkflowSettingsCore globalWorkflowSettingsCore;

        public OvertimeCompensationAbsenceWorkflowCore(IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore, IWorkflowTypeLifecycleCore workflowTypeLifecycleCore,
            IGlobalWorkflowSettingsCore globalWorkflowSettingsCore, WorkflowChangeEventAggregator workflowChangeEventAggregator, IOvertimeCompensationAbsenceWorkflowDataAccessor overtimeCompensationAbsenceWorkflowDataAccessor)
            : base(workflowStateChangeHistoryCore,
                workflowTypeLifecycleCore, workflowChangeEventAggregator)
        {
            this.overtimeCompensationAbsenceWorkflowDataAccessor = overtimeCompensationAbsenceWorkflowDataAccessor;
            this.globalWorkflowSettingsCore = globalWorkflowSettingsCore;
        }

        public async Task<OvertimeCompensationWorkflowDto> CreateAsync(CreateOvertimeCompensationWorkflowDto createDto, CancellationToken cancellationToken = default)
        {
            // Runs before the initial state is resolved, so an invalid request throws before the
            // creation delegate is built or run.
            ValidateCreateDto(createDto);

            var initialState = await GetInitialStateAsync(cancellationToken);

            return await CreateWithTransactionAsync(async (_) =>
            {
                return await overtimeCompensationAbsenceWorkflowDataAccessor.CreateAsync(createDto, initialState, cancellationToken);
            }, createDto.CreatorId, cancellationToken);
        }

        public Task<OvertimeCompensationWorkflowDto> GetAsync(long id, CancellationToken cancellationToken = default)
        {
            return overtimeCompensationAbsenceWorkflowDataAccessor.GetAsync(id, cancellationToken);
        }

        /// <summary>
        /// Overrides the base member to name the overtime compensation absence workflow type.
        /// </summary>
        protected override TMWebModel.Workflow.WorkflowType GetWorkflowType()
        {
            return TMWebModel.Workflow.WorkflowType.CreateOvertimeCompensationAbsence;
        }

        private void ValidateCreateDto(CreateOvertimeCompensationWorkflowDto createDto)
        {
            CheckUtils.EnsureNotNull(createDto);

            var maximalDaysInThePast = DateTime.Now.AddMonths(-1);
            // On any day of a month, the limit is day 1 of the previous month. In January the
            // shifted year makes it day 1 of December of the prior year.
            var firstDateOfMaximalDaysInThePast = new Itenso.TimePeriod.Date(maximalDaysInThePast.Year, maximalDaysInThePast.Month, 1);

            // The comparison is strict, so an absence beginning exactly on the limit is accepted.
            if (createDto.Dates.FirstDate < firstDateOfMaximalDaysInThePast)
            {
                throw new OvertimeCompensationAbsenceWorkflowInvalidException($"the first date of the absence to create ({createDto.Dates.FirstDate}) is before the first date of the previous calendar month ({firstDateOfMaximalDaysInThePast})");
            }
        }

        public async Task<AbsenceCauseDto> GetDefaultAbsenceCauseAsync(CancellationToken cancellationToken = default)
        {
            var globalWorkflowSettings = await globalWorkflowSettingsCore.GetAsync(cancellationToken);

            // Fetches the settings afresh on each call and takes the overtime compensation
            // default, not the leave one.
            return globalWorkflowSettings.Absence.OvertimeCompensation.DefaultAbsenceCause;
        }
    }
}
