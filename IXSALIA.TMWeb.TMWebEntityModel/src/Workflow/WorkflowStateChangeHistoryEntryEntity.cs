using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow
{
    /// <summary>
    /// One state change of a workflow; the entries are deleted together with their workflow.
    /// </summary>
    [Table("WorkflowChangeStateHistoryEntry")]
    public class WorkflowStateChangeHistoryEntryEntity
    {
        [Key]
        public long Id { get; set; }

        public long WorkflowId { get; set; }

        [ForeignKey(nameof(WorkflowId))]
        public virtual WorkflowEntity Workflow { get; set; }

        public long? IssuerId { get; set; }

        [ForeignKey(nameof(IssuerId))]
        public virtual Staff Issuer { get; set; }

        /// <summary>
        /// Null for the entry that records the creation of the workflow.
        /// </summary>
        public WorkflowStateType? OldState { get; set; }

        public WorkflowStateType NewState { get; set; }

        public WorkflowResultType? ResultType { get; set; }

        [StringLength(250)]
        public string Explanation { get; set; }

        public DateTimeOffset EntryCreation { get; set; }
    }
}
