/*
 * Maps global workflow settings between the entity and two groups, one for leave and one for
 * overtime compensation. ImportEntity fills both groups from the entity's flat columns and
 * converts the default absence causes when present. ExportToEntity writes the groups back column
 * by column and stores only the cause id. The parameterless constructor leaves both groups null.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Absence
{
    public class AbsenceWorkflowSettingsDto
    {
        public AbsenceWorkflowSettingsDto() { /* required for FromUriAttribute */ }

        public AbsenceWorkflowSettingsDto(GlobalWorkflowSettingsEntity entity)
        {
            ImportEntity(entity);
        }

        public AbsenceConcreteWorkflowSettingsDto Leave { get; set; }

        public AbsenceConcreteWorkflowSettingsDto OvertimeCompensation { get; set; }

        /// <summary>
        /// Both Leave and OvertimeCompensation must be set, since a null group throws on its first
        /// property read. A missing default cause is written as a null id.
        /// </summary>
        public void ExportToEntity(GlobalWorkflowSettingsEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            entity.AbsenceLeaveIsEnabled = Leave.IsEnabled;
            entity.AbsenceLeaveIsPreexaminationActivated = Leave.IsPreexaminationActivated;
            entity.AbsenceLeaveIsExaminationActivated = Leave.IsExaminationActivated;
            entity.AbsenceLeaveIsApprovalActivated = Leave.IsApprovalActivated;
            // Only the id column is written here; the entity's cause reference is not assigned.
            entity.AbsenceLeaveDefaultAbsenceCauseId = Leave.DefaultAbsenceCause?.Id;

            entity.AbsenceOvertimeCompensationIsEnabled = OvertimeCompensation.IsEnabled;
            entity.AbsenceOvertimeCompensationIsPreexaminationActivated =
                OvertimeCompensation.IsPreexaminationActivated;
            entity.AbsenceOvertimeCompensationIsExaminationActivated = OvertimeCompensation.IsExaminationActivated;
            entity.AbsenceOvertimeCompensationIsApprovalActivated = OvertimeCompensation.IsApprovalActivated;
            entity.AbsenceOvertimeCompensationDefaultAbsenceCauseId =
                OvertimeCompensation.DefaultAbsenceCause?.Id;
        }

        private void ImportEntity(GlobalWorkflowSettingsEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            // The null-conditional call keeps DefaultAbsenceCause null when the entity has no
            // default leave cause.
            Leave = new AbsenceConcreteWorkflowSettingsDto()
            {
                IsEnabled = entity.AbsenceLeaveIsEnabled,
                IsApprovalActivated = entity.AbsenceLeaveIsApprovalActivated,
                IsExaminationActivated = entity.AbsenceLeaveIsExaminationActivated,
                IsPreexaminationActivated = entity.AbsenceLeaveIsPreexaminationActivated,
                DefaultAbsenceCause = entity.AbsenceLeaveDefaultAbsenceCause?.ToAbsenceCauseDto()
            };

            // Same mapping as Leave, taken from the overtime compensation columns.
            OvertimeCompensation = new AbsenceConcreteWorkflowSettingsDto()
            {
                IsEnabled = entity.AbsenceOvertimeCompensationIsEnabled,
                IsApprovalActivated = entity.AbsenceOvertimeCompensationIsApprovalActivated,
                IsExaminationActivated = entity.AbsenceOvertimeCompensationIsExaminationActivated,
                IsPreexaminationActivated = entity.AbsenceOvertimeCompensationIsPreexaminationActivated,
                DefaultAbsenceCause = entity.AbsenceOvertimeCompensationDefaultAbsenceCause?.ToAbsenceCauseDto()
            };
        }
    }
}
