/*
 * Save payload holding custom absence settings rows that are submitted together.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom
{
    public class SaveCustomWorkflowTypeSettingsDto
    {
        public IEnumerable<SaveCustomAbsenceConcreteWorkflowSettingsDto> AbsenceSettings { get; set; }
    }
}
