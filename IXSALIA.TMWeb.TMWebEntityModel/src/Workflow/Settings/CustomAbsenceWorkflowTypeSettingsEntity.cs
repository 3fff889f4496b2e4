using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings
{
    [Table("CustomAbsenceWorkflowTypeSettings")]
    public class CustomAbsenceWorkflowTypeSettingsEntity : CustomWorkflowTypeSettingsEntity
    {
        /// <summary>
        /// Absence cause proposed for new workflows of the type; null proposes none.
        /// </summary>
        [Column("DefaultAbsenceCause_Id")]
        public long? DefaultAbsenceCauseId { get; set; }

        [ForeignKey(nameof(DefaultAbsenceCauseId))]
        public virtual AbsenceCause DefaultAbsenceCause { get; set; }
    }
}
