/*
 * Creates and reads custom absence workflows. CreateAsync resolves the initial state for the
 * workflow's custom type. It then passes the accessor call as a delegate, together with the
 * creator id, to the inherited CreateWithTransactionAsync. The read methods forward straight to
 * the data accessor, and GetWorkflowType overrides the base member to name the custom absence
 * workflow type.
 */
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System.Threading.Tasks;
using System.Threading;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.Absence
{
    public class CustomAbsenceWorkflowCore
        : BaseWorkflowImplCore<CustomAbsenceWorkflowDto>, ICustomAbsenceWorkflowCore
    {
        private readonly ICustomAbsenceWorkflowDataAccessor customAbsenceWorkflowDataAccessor;

        public CustomAbsenceWorkflowCore(IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore,
            IWorkflowTypeLifecycleCore workflowTypeLifecycleCore, WorkflowChangeEventAggregator workflowChangeEventAggregator,
            ICustomAbsenceWorkflowDataAccessor customAbsenceWorkflowDataAccessor)
            : base(workflowStateChangeHistoryCore,
                workflowTypeLifecycleCore, workflowChangeEventAggregator)
        {
            this.customAbsenceWorkflowDataAccessor = customAbsenceWorkflowDataAccessor;
        }

        protected override TMWebModel.Workflow.WorkflowType GetWorkflowType()
        {
            return TMWebModel.Workflow.WorkflowType.CreateCustomAbsenceWorkflow;
        }

        public async Task<CustomAbsenceWorkflowDto> CreateAsync(CreateCustomAbsenceWorkflowDto createDto, CancellationToken cancellationToken)
        {
            // createDto is dereferenced before anything else, so a null dto fails here. The
            // initial state is looked up by the custom workflow type id carried in the dto, not by
            // workflow type alone.
            var initialState = await GetInitialStateAsync(createDto.CustomWorkflowTypeId, cancellationToken);

            // The delegate ignores its argument, uses the outer cancellation token and captures
            // the state resolved above.
            return await CreateWithTransactionAsync(async (_) =>
            {
                return await customAbsenceWorkflowDataAccessor.CreateAsync(createDto, initialState, cancellationToken);
            }, createDto.CreatorId, cancellationToken);
        }

        public Task<CustomAbsenceWorkflowDto> GetAsync(long id, CancellationToken cancellationToken)
        {
            return customAbsenceWorkflowDataAccessor.GetAsync(id, cancellationToken);
        }

        /// <summary>
        /// Unlike the leave and overtime cores, the default cause is looked up per id through the
        /// accessor, not read from global settings.
        /// </summary>
        public Task<AbsenceCauseDto> GetDefaultAbsenceCauseAsync(long id, CancellationToken cancellationToken)
        {
            return customAbsenceWorkflowDataAccessor.GetDefaultAbsenceCauseAsync(id, cancellationToken);
        }
    }
}
