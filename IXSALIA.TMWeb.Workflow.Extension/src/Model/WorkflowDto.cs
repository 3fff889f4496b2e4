/*
 * Common read model of a workflow, filled from a WorkflowEntity. Subclasses construct through the
 * parameterless constructor, call the protected ImportEntity from their own import, and then add
 * their specific fields.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using System;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    public class WorkflowDto
    {
        #region properties

        public WorkflowDto()
        {

        }
        public long Id { get; set; }

        public WorkflowType Type { get; set; }

        public DateTimeOffset Started { get; set; }

        public DateTimeOffset Updated { get; set; }

        public WorkflowStateType State { get; set; }

        public long? CreatorId { get; set; }

        /// <summary>
        /// Built from the entity's FirstDate and LastDate, each converted to an Itenso date, so
        /// only the calendar days carry over.
        /// </summary>
        public IDateFrame Period { get; set; }

        public string CreationReason { get; set; }

        public string ResultReason { get; set; }

        public WorkflowResultType? ResultType { get; set; }

        public long? CustomWorkflowTypeId { get; set; }
        public virtual CustomWorkflowTypeDto CustomWorkflowType { get; set; }
        #endregion

        #region constructor

        public WorkflowDto(WorkflowEntity workflowEntity)
        {
            ImportEntity(workflowEntity);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies the shared fields after the null guard. For example, a workflow whose FirstDate
        /// and LastDate fall on the same day yields a Period that starts and ends on that day.
        /// </summary>
        protected void ImportEntity(WorkflowEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            Id = entity.Id;
            Started = entity.Started;
            Updated = entity.Updated;
            State = entity.State;
            CreatorId = entity.CreatorId;
            Type = entity.Type;
            Period = new DateFrame(entity.FirstDate.ToItensoDate(), entity.LastDate.ToItensoDate());
            CreationReason = entity.CreationReason;
            ResultType = entity.ResultType;
            ResultReason = entity.ResultReason;
            CustomWorkflowTypeId = entity.CustomWorkflowTypeId;
            // The nested type is converted only when the entity's CustomWorkflowType is non-null.
            // Otherwise CustomWorkflowType stays null, while CustomWorkflowTypeId is still copied
            // on its own and may hold an id.
            CustomWorkflowType = entity.CustomWorkflowType != null ? new CustomWorkflowTypeDto(entity.CustomWorkflowType) : null;
        }
        #endregion

    }
}
