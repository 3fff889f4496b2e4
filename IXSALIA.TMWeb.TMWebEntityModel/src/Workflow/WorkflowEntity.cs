using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.TMWebModel.Workflow;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow
{
    /// <summary>
    /// Common part of every workflow. The concrete workflow kinds keep their own columns in tables
    /// that share this row's key.
    /// </summary>
    [Table("Workflow")]
    public class WorkflowEntity
    {
        [Key]
        public long Id { get; set; }

        public DateTimeOffset Started { get; set; }

        public DateTimeOffset Updated { get; set; }

        public WorkflowStateType State { get; set; }

        /// <summary>
        /// Null when the creating staff member no longer exists.
        /// </summary>
        public long? CreatorId { get; set; }

        [ForeignKey(nameof(CreatorId))]
        public virtual Staff Creator { get; set; }

        public WorkflowType Type { get; set; }

        /// <summary>
        /// First and last day the workflow refers to.
        /// </summary>
        public DateTimeOffset FirstDate { get; set; }

        public DateTimeOffset LastDate { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }

        [StringLength(250)]
        public string CreationReason { get; set; }

        [StringLength(250)]
        public string ResultReason { get; set; }

        /// <summary>
        /// Null as long as the workflow has no result.
        /// </summary>
        public WorkflowResultType? ResultType { get; set; }

        [Column("CustomWorkflowType_Id")]
        public long? CustomWorkflowTypeId { get; set; }

        /// <summary>
        /// The customer-defined type of a custom workflow; the only such types are absence
        /// workflow types.
        /// </summary>
        [ForeignKey(nameof(CustomWorkflowTypeId))]
        public virtual CustomAbsenceWorkflowTypeEntity CustomWorkflowType { get; set; }
    }
}
