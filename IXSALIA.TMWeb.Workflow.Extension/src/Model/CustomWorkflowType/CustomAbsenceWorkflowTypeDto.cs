/*
 * Absence-specific custom workflow type DTO built from its entity. The base constructor runs first
 * with the same entity. ImportFromEntity then copies the id and name again, along with the comment
 * requirement and the two declaration flags. It maps the entity's affected-days enum onto the
 * DTO-side enum and wraps the settings in the absence settings DTO, replacing whatever the base
 * import stored in the shared Settings slot.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType
{
    public class CustomAbsenceWorkflowTypeDto : CustomWorkflowTypeDto
    {
        public CustomAbsenceWorkflowTypeDto()
        { /* required for FromUriAttribute */
        }

        public CustomAbsenceWorkflowTypeDto(CustomAbsenceWorkflowTypeEntity customAbsenceWorkflowTypeEntity) : base(
            customAbsenceWorkflowTypeEntity)
        {
            ImportFromEntity(customAbsenceWorkflowTypeEntity);
        }

        private void ImportFromEntity(CustomAbsenceWorkflowTypeEntity customAbsenceWorkflowTypeEntity)
        {
            Id = customAbsenceWorkflowTypeEntity.Id;
            Name = customAbsenceWorkflowTypeEntity.Name;
            IsCommentRequired = customAbsenceWorkflowTypeEntity.IsCommentRequired;
            // Any value other than One or Period, including members added later to the entity
            // enum, falls back to Period.
            switch (customAbsenceWorkflowTypeEntity.DefaultForAffectedDays)
            {
                case IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings.AffectedDaysType.One:
                    DefaultForAffectedDays = AffectedDaysType.One;
                    break;
                case IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings.AffectedDaysType.Period:
                    DefaultForAffectedDays = AffectedDaysType.Period;
                    break;
                default:
                    DefaultForAffectedDays = AffectedDaysType.Period;
                    break;
            }
            IsDeclarationOfPeriodPossible = customAbsenceWorkflowTypeEntity.IsDeclarationOfPeriodPossible;
            IsDeclarationOfNumberOfHoursPossible = customAbsenceWorkflowTypeEntity.IsDeclarationOfNumberOfHoursPossible;

            // With null settings nothing is assigned, and the base constructor also leaves
            // Settings null in that case.
            if (customAbsenceWorkflowTypeEntity.Settings != null)
            {
                var settings = customAbsenceWorkflowTypeEntity.Settings
                    as CustomAbsenceWorkflowTypeSettingsEntity;
                Settings = new CustomAbsenceWorkflowTypeSettingsDto(settings);
            }
        }

        public bool IsDeclarationOfNumberOfHoursPossible { get; set; }

        public bool IsDeclarationOfPeriodPossible { get; set; }

        public bool IsCommentRequired { get; set; }

        public AffectedDaysType DefaultForAffectedDays { get; set; }

        /// <summary>
        /// Typed view over the base Settings. It returns null when the stored object is only the
        /// general settings DTO and not the absence subtype.
        /// </summary>
        public new CustomAbsenceWorkflowTypeSettingsDto Settings
        {
            get { return base.Settings as CustomAbsenceWorkflowTypeSettingsDto; }
            set { base.Settings = value; }
        }
    }
}
