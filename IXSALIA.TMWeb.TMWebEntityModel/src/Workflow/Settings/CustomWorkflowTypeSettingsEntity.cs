/*
 * Maps the settings row of a custom workflow type: whether the type is enabled and which of the
 * preexamination, examination and approval steps are switched on.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings
{
    [Table("CustomWorkflowTypeSettings")]
    public class CustomWorkflowTypeSettingsEntity
    {
        [Key]
        [Column("CustomWorkflowTypeSettings_Id")]
        public long Id { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsPreexaminationActivated { get; set; }

        public bool IsExaminationActivated { get; set; }

        public bool IsApprovalActivated { get; set; }
    }
}
