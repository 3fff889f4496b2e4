/*
 * Container for a list of custom absence settings rows.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom
{
    public class GlobalCustomWorkflowTypeSettingsDto
    {
        public IEnumerable<CustomAbsenceConcreteWorkflowSettingsDto> AbsenceSettings { get; set; }
    }
}
