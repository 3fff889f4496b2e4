/*
 * Maps a customer-defined workflow type: its key, a name of at most 50 characters and its settings
 * row, referenced through the Settings_Id column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings
{
    /// <summary>
    /// A workflow type the customer defined, with its settings row.
    /// </summary>
    [Table("CustomWorkflowType")]
    public class CustomWorkflowTypeEntity
    {
        [Key]
        [Column("CustomWorkflowType_Id")]
        public long Id { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        [Column("Settings_Id")]
        public long? SettingsId { get; set; }

        /// <summary>
        /// Required makes the settings row mandatory for validation, even though the key column
        /// itself is nullable.
        /// </summary>
        [Required]
        [ForeignKey(nameof(SettingsId))]
        public virtual CustomWorkflowTypeSettingsEntity Settings { get; set; }
    }
}
