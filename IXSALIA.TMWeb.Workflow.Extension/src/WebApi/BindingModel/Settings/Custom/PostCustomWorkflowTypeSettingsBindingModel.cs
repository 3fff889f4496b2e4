/*
 * Request body for saving custom workflow type settings: the settings of the custom absence
 * workflow types.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings.Custom
{
    public class PostCustomWorkflowTypeSettingsBindingModel
    {
        [Required]
        public IEnumerable<CustomAbsenceWorkflowTypeSettingsBindingModel> AbsenceSettings { get; set; }
    }
}
