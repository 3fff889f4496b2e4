/*
 * Adds the absence options of a customer-defined workflow type in its own table beside the base
 * type's columns: a required comment, whether a period or a number of hours may be declared, and
 * default affected days.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings
{
    /// <summary>
    /// Customer-defined absence workflow type. Its settings are a
    /// <see cref="CustomAbsenceWorkflowTypeSettingsEntity"/>.
    /// </summary>
    [Table("CustomAbsenceWorkflowType")]
    public class CustomAbsenceWorkflowTypeEntity : CustomWorkflowTypeEntity
    {
        public bool IsCommentRequired { get; set; }

        public bool IsDeclarationOfPeriodPossible { get; set; }

        public bool IsDeclarationOfNumberOfHoursPossible { get; set; }

        public AffectedDaysType DefaultForAffectedDays { get; set; }
    }
}
