/*
 * Records one workflow state change as a history row by building a
 * CreateWorkflowStateChangeHistoryEntryDto from snapshots taken before and after the change and
 * passing it to the data accessor. The "before" snapshot may be null, in which case the old state
 * is stored as null.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.Workflow.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange.History;
using System.Threading.Tasks;
using System;
using System.Threading;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public class WorkflowStateChangeHistoryCore : IWorkflowStateChangeHistoryCore
    {
        private readonly IWorkflowDataAccessor workflowDataAccessor;

        public WorkflowStateChangeHistoryCore(IWorkflowDataAccessor workflowDataAccessor)
        {
            this.workflowDataAccessor = workflowDataAccessor;
        }

        public Task CreateEntryAsync(Model.WorkflowDto? workflowBeforeStateChange, Model.WorkflowDto workflowAfterStateChange, long issuer, string explanation, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(new object[] { workflowAfterStateChange });

            // The id check runs only when a "before" snapshot exists, so the two snapshots cannot
            // describe different workflows.
            if ((workflowBeforeStateChange != null) && (workflowBeforeStateChange.Id != workflowAfterStateChange.Id))
            {
                throw new ArgumentException("workflows before and after the state change refer to differnt ids");
            }

            var createEntryInformation = new CreateWorkflowStateChangeHistoryEntryDto()
            {
                WorkflowId = workflowAfterStateChange.Id,
                Issuer = issuer,
                OldState = workflowBeforeStateChange?.State,
                NewState = workflowAfterStateChange.State,
                ResultType = workflowAfterStateChange.ResultType,
                Explanation = explanation,
            };
            // The accessor's task is returned without awaiting, so any failure in the insert
            // surfaces where the caller awaits.
            return workflowDataAccessor.CreateStateChangeHistoryEntryAsync(createEntryInformation, cancellationToken);
        }
    }
}
