/*
 * Maps the settings for the predefined workflow kinds: time booking supplement, time booking
 * deletion, leave absence and overtime compensation absence. Each kind has the same four flags:
 * enabled, preexamination, examination and approval. The two absence kinds also name a default
 * absence cause through an optional foreign key whose column name is set explicitly.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings
{
    /// <summary>
    /// Settings of the predefined workflow kinds; the application keeps a single row.
    /// </summary>
    [Table("GlobalWorkflowSettings")]
    public class GlobalWorkflowSettingsEntity
    {
        [Key]
        public long Id { get; set; }

        public bool TimeBookingSupplementIsEnabled { get; set; }

        public bool TimeBookingSupplementIsPreexaminationActivated { get; set; }

        public bool TimeBookingSupplementIsExaminationActivated { get; set; }

        public bool TimeBookingSupplementIsApprovalActivated { get; set; }

        public bool TimeBookingDeleteIsEnabled { get; set; }

        public bool TimeBookingDeleteIsPreexaminationActivated { get; set; }

        public bool TimeBookingDeleteIsExaminationActivated { get; set; }

        public bool TimeBookingDeleteIsApprovalActivated { get; set; }

        public bool AbsenceLeaveIsEnabled { get; set; }

        public bool AbsenceLeaveIsPreexaminationActivated { get; set; }

        public bool AbsenceLeaveIsExaminationActivated { get; set; }

        public bool AbsenceLeaveIsApprovalActivated { get; set; }

        /// <summary>
        /// Nullable, so leave workflows can have no default absence cause. The Column attribute
        /// fixes the column name instead of deriving it from the property.
        /// </summary>
        [Column("Absence_Leave_DefaultAbsenceCause_Id")]
        public long? AbsenceLeaveDefaultAbsenceCauseId { get; set; }

        [ForeignKey(nameof(AbsenceLeaveDefaultAbsenceCauseId))]
        public virtual AbsenceCause AbsenceLeaveDefaultAbsenceCause { get; set; }

        public bool AbsenceOvertimeCompensationIsEnabled { get; set; }

        public bool AbsenceOvertimeCompensationIsPreexaminationActivated { get; set; }

        public bool AbsenceOvertimeCompensationIsExaminationActivated { get; set; }

        public bool AbsenceOvertimeCompensationIsApprovalActivated { get; set; }

        /// <summary>
        /// Same rule as the leave default cause: null means no cause is proposed for overtime
        /// compensation.
        /// </summary>
        [Column("Absence_OvertimeCompensation_DefaultAbsenceCause_Id")]
        public long? AbsenceOvertimeCompensationDefaultAbsenceCauseId { get; set; }

        [ForeignKey(nameof(AbsenceOvertimeCompensationDefaultAbsenceCauseId))]
        public virtual AbsenceCause AbsenceOvertimeCompensationDefaultAbsenceCause { get; set; }
    }
}
