/*
 * General custom workflow type DTO. The entity constructor copies the id and name and wraps the
 * settings entity only when one is present; otherwise Settings stays null. Settings is virtual,
 * and the absence subtype hides it with a typed view over the same value.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType
{
    public class CustomWorkflowTypeDto
    {
        public CustomWorkflowTypeDto()
        { /* required for FromUriAttribute */
        }

        public CustomWorkflowTypeDto(CustomWorkflowTypeEntity customWorkflowTypeEntity)
        {
            ImportEntity(customWorkflowTypeEntity);
        }

        private void ImportEntity(CustomWorkflowTypeEntity customWorkflowTypeEntity)
        {
            Id = customWorkflowTypeEntity.Id;
            Name = customWorkflowTypeEntity.Name;

            if (customWorkflowTypeEntity.Settings != null)
            {
                Settings = new CustomWorkflowTypeSettingsDto(customWorkflowTypeEntity.Settings);
            }
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public virtual CustomWorkflowTypeSettingsDto Settings { get; set; }
    }
}
