/*
 * Holds the creation input shared by workflow-creation DTOs and turns it into a new workflow
 * entity of any WorkflowEntity subtype. Derived DTOs call ToWorkflowEntity first and then set
 * their own fields on the returned entity.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using System;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    public abstract class CreateWorkflowBaseDto
    {
        #region properties

        public long CreatorId { get; set; }

        public DateTimeOffset Started { get; set; }

        public string CreationReason { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Updated is set to Started, so a new workflow starts with equal timestamps. ResultType is
        /// set to null because no result exists yet. firstDate and lastDate come from the caller;
        /// for example, the supplement conversion passes the same day for both.
        /// </summary>
        public TWorkflowEntity ToWorkflowEntity<TWorkflowEntity>(WorkflowType workflowType, WorkflowStateType initialState, DateTimeOffset firstDate, DateTimeOffset lastDate)
               where TWorkflowEntity : WorkflowEntity, new() => new TWorkflowEntity
               {
                   CreatorId = CreatorId,
                   Started = Started,
                   Updated = Started,
                   State = initialState,
                   FirstDate = firstDate,
                   LastDate = lastDate,
                   Type = workflowType,
                   CreationReason = CreationReason,
                   ResultType = null
               };
        #endregion
    }
}
