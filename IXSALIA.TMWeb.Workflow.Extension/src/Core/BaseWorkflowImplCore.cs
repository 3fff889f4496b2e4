namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    using System;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using Model;
    using TMWebDependencyResolving;
    using TMWebModel;
    using TMWebModel.Workflow;
    using TMWebTransaction;

    /// <summary>
    /// The base class of all workflow implementation cores
    /// </summary>
    public abstract class BaseWorkflowImplCore<TWorkflow> : TransactionCore where TWorkflow : WorkflowDto
    {
        #region fields

        /// <summary>
        /// The core that is responsible for managing workflow state-change-history entries
        /// </summary>
        private readonly IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore;

        /// <summary>
        /// The core that is responsible for managing workflow type lifecycles
        /// </summary>
        private readonly IWorkflowTypeLifecycleCore workflowTypeLifecycleCore;

        /// <summary>
        /// The <see cref="WorkflowChangeEventAggregator"/>
        /// </summary>
        private readonly WorkflowChangeEventAggregator workflowChangeEventAggregator;

        #endregion fields

        #region constructor

        protected BaseWorkflowImplCore(
            IWorkflowStateChangeHistoryCore workflowStateChangeHistoryCore,
            IWorkflowTypeLifecycleCore workflowTypeLifecycleCore,
            WorkflowChangeEventAggregator workflowChangeEventAggregator)
        {
            this.workflowStateChangeHistoryCore = workflowStateChangeHistoryCore;
            this.workflowTypeLifecycleCore = workflowTypeLifecycleCore;
            this.workflowChangeEventAggregator = workflowChangeEventAggregator;
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Creates a workflow with help of <paramref name="createDelegate"/> and records the workflow creation in the state-change-history
        /// </summary>
        /// <param name="createDelegate">The delegate that performs the workflow creation action</param>
        /// <param name="creatorId">The id of the workflow creator (the staff id)</param>
        protected async Task<TWorkflow> CreateWithTransactionAsync(Func<CancellationToken, Task<TWorkflow>> createDelegate, long creatorId, CancellationToken cancellationToken = default)
        {
            // Assigned inside the transaction delegate and read after it, so it is only non-null
            // if the delegate ran.
            TWorkflow createdWorkflow = null;
            await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                    async () =>
                    {
                        // Creation and its history entry share one transaction, so a failed
                        // history write also rolls back the workflow.
                        createdWorkflow = await createDelegate(cancellationToken);
                        // A null previous state marks this history entry as the creation of the
                        // workflow.
                        await this.workflowStateChangeHistoryCore.CreateEntryAsync(null, createdWorkflow, creatorId, null, cancellationToken);
                    });

            // Observers are notified only after the transaction has finished, so they never see a
            // workflow that was rolled back.
            WorkflowChangedEvent workflowChangedEvent = new WorkflowChangedEvent(ChangedEventType.Added, createdWorkflow);
            this.workflowChangeEventAggregator.AggregateWorkflowChangedEvent(workflowChangedEvent);

            return createdWorkflow;
        }

        /// <summary>
        /// Gets the state a particular workflow (or custom type) should be when it is first created
        /// </summary>
        /// <returns>The initial state</returns>
        protected Task<WorkflowStateType> GetInitialStateAsync(CancellationToken cancellationToken)
        {
            var workflowType = this.GetWorkflowType();

            // Zero as the custom type id stands for "no custom type", used by the built-in
            // workflow types.
            return this.workflowTypeLifecycleCore.GetInitialStateOfWorkflowTypeAsync(workflowType, 0L, cancellationToken);
        }

        /// <summary>
        /// Gets the state a certain workflow custom type should be when it is first created
        /// </summary>
        /// <param name="customWorkflowTypeId">Id of the custom workflow type</param>
        protected Task<WorkflowStateType> GetInitialStateAsync(long customWorkflowTypeId, CancellationToken cancellationToken)
        {
            var workflowType = this.GetWorkflowType();

            return this.workflowTypeLifecycleCore.GetInitialStateOfWorkflowTypeAsync(workflowType, customWorkflowTypeId, cancellationToken);
        }

        /// <summary>
        /// Gets the <see cref="WorkflowType"/> this instance implements
        /// </summary>
        /// <returns>The implemented <see cref="WorkflowType"/></returns>
        protected abstract WorkflowType GetWorkflowType();

        #endregion methods
    }
}
