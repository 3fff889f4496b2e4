/*
 * Moves a workflow to a new state through two entry points: conclusion with a result chosen by the
 * caller, and review, which either advances the workflow along its lifecycle or concludes it as
 * rejected. Both entry points build a PerformStateChangeDto and hand it to
 * PerformStateChangeAsync. That method loads the workflow and checks the transition against the
 * lifecycle of the workflow's type, which may be a custom type. Inside a ReadCommitted transaction
 * it then writes the new state and a history entry. It then publishes a WorkflowChangedEvent that
 * carries the snapshots from before and after the change.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.Lifecycle;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.TMWebTransaction;
using System.Data;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Threading;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    /// <summary>
    /// Inherits GenerateTransactionHandlerWrapper from TransactionCore, which
    /// PerformStateChangeAsync uses to get its transaction.
    /// </summary>
    public class WorkflowStateChangeCore : TransactionCore, IWorkflowStateChangeCore
    {
        private readonly IGetWorkflowCore getWorkflowCore;
        private readonly IWorkflowTypeLifecycleCore workflowTypeLifecycleCore;
        private readonly IWorkflowDataAccessor workflowDataAccessor;
        private readonly IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore;
        private readonly ICustomWorkflowTypeCore customWorkflowTypeCore;
        /// <summary>
        /// Receives one WorkflowChangedEvent per state change, after the transactional call has
        /// returned.
        /// </summary>
        private readonly WorkflowChangeEventAggregator workflowChangeEventAggregator;

        public WorkflowStateChangeCore(IGetWorkflowCore getWorkflowCore, IWorkflowTypeLifecycleCore workflowTypeLifecycleCore,
            IWorkflowDataAccessor workflowDataAccessor, IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore,
            ICustomWorkflowTypeCore customWorkflowTypeCore, WorkflowChangeEventAggregator workflowChangeEventAggregator)
        {
            this.getWorkflowCore = getWorkflowCore;
            this.workflowTypeLifecycleCore = workflowTypeLifecycleCore;
            this.workflowDataAccessor = workflowDataAccessor;
            this.customWorkflowTypeCore = customWorkflowTypeCore;
            this.workflowStateChangeHistoryCore = workflowStateChangeHistoryCore;
            this.workflowChangeEventAggregator = workflowChangeEventAggregator;
        }

        /// <summary>
        /// The reason becomes both the history explanation and, through
        /// IsSettingExplanationAsResultReason, the result reason. Whether Concluded is reachable
        /// from the current state is still decided by the lifecycle check.
        /// </summary>
        public Task ConcludeAsync(PerformWorkflowConclusionDto performWorkflowConclusion, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(new object[] { performWorkflowConclusion });

            var performStateChange = new PerformStateChangeDto()
            {
                WorkflowId = performWorkflowConclusion.WorkflowId,
                NewState = WorkflowStateType.Concluded,
                ResultType = performWorkflowConclusion.ResultType,
                Explanation = performWorkflowConclusion.Reason,
                IsSettingExplanationAsResultReason = true,
                Issuer = performWorkflowConclusion.Issuer,
            };

            return PerformStateChangeAsync(performStateChange, cancellationToken);
        }

        /// <summary>
        /// Only Successful and Failed review results are handled. Any other value throws
        /// NotSupportedException before anything is read or written.
        /// </summary>
        public async Task ReviewAsync(PerformWorkflowReviewDto performWorkflowReview, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(new object[] { performWorkflowReview });

            var performStateChange = new PerformStateChangeDto()
            {
                WorkflowId = performWorkflowReview.WorkflowId,
                Explanation = performWorkflowReview.Reason,
                Issuer = performWorkflowReview.Issuer,
            };

            switch (performWorkflowReview.ResultType)
            {
                case Model.WorkflowReviewResultType.Successful:
                    // The target state is the lifecycle successor of the state that belongs to the
                    // review type. For example, Examine maps to InExamination, and the state the
                    // lifecycle lists after InExamination is returned. The workflow's actual
                    // current state is only compared later, in CheckBeforeStateChangeAsync.
                    WorkflowStateType newState = await CalculateNewStateAfterSuccessfulReviewAsync(performWorkflowReview.WorkflowId, performWorkflowReview.ReviewType, cancellationToken);
                    performStateChange.NewState = newState;
                    // A successful review sets no result, so the reason is recorded only as the
                    // history explanation.
                    performStateChange.ResultType = null;
                    performStateChange.IsSettingExplanationAsResultReason = false;
                    break;

                case Model.WorkflowReviewResultType.Failed:
                    // Because the result is Rejected, a null Reason makes
                    // CheckBeforeStateChangeAsync throw
                    // MissingExplanationForWorkflowStateChangeException.
                    performStateChange.NewState = WorkflowStateType.Concluded;
                    performStateChange.ResultType = WorkflowResultType.Rejected;
                    performStateChange.IsSettingExplanationAsResultReason = true;
                    break;

                default:
                    throw new NotSupportedException($"review type {performWorkflowReview.ResultType} is not supported");
            }

            await PerformStateChangeAsync(performStateChange, cancellationToken);
        }


        private async Task PerformStateChangeAsync(PerformStateChangeDto stateChangeInformation, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(new object[] { stateChangeInformation });

            // This snapshot is read outside the transaction. It serves as the basis for the
            // lifecycle check, the old state in the history entry and the "before" side of the
            // event.
            WorkflowDto workflowBeforeStateChange = await getWorkflowCore.GetSingleAsync(stateChangeInformation.WorkflowId, cancellationToken);
            await CheckBeforeStateChangeAsync(workflowBeforeStateChange, stateChangeInformation, cancellationToken);

            WorkflowDto? workflowAfterStateChange = null;

            // The state update and the history insert run in the same callback, so both execute
            // under this single ReadCommitted transaction.
            await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(
                    async () =>
                    {
                        workflowAfterStateChange = await ChangeStateWithoutTransactionAsync(workflowBeforeStateChange, stateChangeInformation, cancellationToken);
                    },
                    nameof(PerformStateChangeAsync)
                );

            // The lambda assigns workflowAfterStateChange, so the null-forgiving operator relies
            // on the callback having run before ExecuteWithTransactionAsync returned.
            PropagateStateChange(workflowBeforeStateChange, workflowAfterStateChange!);
        }


        private async Task CheckBeforeStateChangeAsync(WorkflowDto workflowToUpdate, PerformStateChangeDto stateChangeInformation, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(new object[] { workflowToUpdate, stateChangeInformation });

            // The custom type id may be null. The lifecycle is then looked up by the workflow type
            // together with that null id.
            long? customWorkflowTypeId = await customWorkflowTypeCore.GetCustomWorkflowTypeIdFromWorkflowAsync(workflowToUpdate.Type, workflowToUpdate.Id, cancellationToken);
            WorkflowTypeLifecycleDto lifecycle = await workflowTypeLifecycleCore.GetAsync(workflowToUpdate.Type, customWorkflowTypeId, cancellationToken);
            // The change is allowed only if the lifecycle's next steps from the current state
            // include the requested state. For example, moving from InApproval to Concluded needs
            // a step with state Concluded among GetNextSteps(InApproval).
            if (lifecycle.GetNextSteps(workflowToUpdate.State).FirstOrDefault(step => step.State == stateChangeInformation.NewState) == null)
            {
                throw new WorkflowStateChangeViolatesAgainstLifecycleException(
                    $"state change is not allowed (workflow id: {workflowToUpdate.Id}, current state: {workflowToUpdate.State}, " +
                    $"new state: {stateChangeInformation.NewState})");
            }

            // Only a Rejected result requires an explanation, and the check tests for null only.
            // Other results may carry a null explanation.
            if (stateChangeInformation.ResultType == WorkflowResultType.Rejected && stateChangeInformation.Explanation == null)
            {
                throw new MissingExplanationForWorkflowStateChangeException(stateChangeInformation.WorkflowId);
            }
        }

        /// <summary>
        /// The method opens no transaction of its own. Callers must wrap it in one so that the
        /// state update and the history entry are written together.
        /// </summary>
        private async Task<WorkflowDto> ChangeStateWithoutTransactionAsync(WorkflowDto workflowBeforeStateChange, PerformStateChangeDto stateChangeInformation, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(new object[] { workflowBeforeStateChange, stateChangeInformation });

            WorkflowDto workflowAfterStateChange = await workflowDataAccessor.ChangeStateAsync(stateChangeInformation, cancellationToken);
            // The history entry pairs the earlier snapshot with the workflow returned by the
            // accessor, so it records the state and result as they were persisted.
            await workflowStateChangeHistoryCore.CreateEntryAsync(workflowBeforeStateChange, workflowAfterStateChange, stateChangeInformation.Issuer, stateChangeInformation.Explanation, cancellationToken);

            return workflowAfterStateChange;
        }

        private void PropagateStateChange(WorkflowDto workflowBeforeStateChange, WorkflowDto workflowAfterStateChange)
        {
            CheckUtils.EnsureNotNull(new object[] { workflowBeforeStateChange, workflowAfterStateChange });

            // The constructor takes the "after" snapshot first and the "before" snapshot second.
            var workflowChangedEvent = new WorkflowChangedEvent(workflowAfterStateChange, workflowBeforeStateChange);
            workflowChangeEventAggregator.AggregateWorkflowChangedEvent(workflowChangedEvent);
        }

        private async Task<WorkflowStateType> CalculateNewStateAfterSuccessfulReviewAsync(long workflowId, ReviewType reviewType, CancellationToken cancellationToken = default)
        {
            // The workflow is loaded here independently of the load in PerformStateChangeAsync, so
            // the same workflow is read twice per successful review.
            WorkflowDto workflow = await getWorkflowCore.GetSingleAsync(workflowId, cancellationToken);
            long? customWorkflowTypeId = await customWorkflowTypeCore.GetCustomWorkflowTypeIdFromWorkflowAsync(workflow.Type, workflow.Id, cancellationToken);
            WorkflowTypeLifecycleDto lifecycle = await workflowTypeLifecycleCore.GetAsync(workflow.Type, customWorkflowTypeId, cancellationToken);

            // Each review type is tied to the in-progress state it reviews. A review type without
            // a mapping throws NotSupportedException.
            WorkflowStateType state = reviewType switch
            {
                ReviewType.Preexamine => WorkflowStateType.InPreexamination,
                ReviewType.Examine => WorkflowStateType.InExamination,
                ReviewType.Approve => WorkflowStateType.InApproval,
                _ => throw new NotSupportedException($"review type {reviewType} is not supported"),
            };

            // A null result means the lifecycle defines no successor for that state. In that case
            // an InvalidOperationException is thrown rather than a state being guessed.
            WorkflowStateType? newState = lifecycle.GetNextState(state);
            if (newState == null)
            {
                throw new InvalidOperationException($"no matching workflow state was found after successful review (workflow id = {workflowId}, review type = {reviewType})");
            }

            return (WorkflowStateType)newState;
        }
    }
}
