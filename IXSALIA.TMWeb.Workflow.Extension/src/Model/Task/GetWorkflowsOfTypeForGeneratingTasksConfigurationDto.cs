/*
 * Pairs a workflow type with the access rights, per task type, that govern which workflows of that
 * type are gathered for task generation.
 */
using IXSALIA.TMWeb.TMWebModel.Workflow;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Task
{
    public class GetWorkflowsOfTypeForGeneratingTasksConfigurationDto
    {
        #region properties

        public WorkflowType Type { get; set; }

        public IEnumerable<AccessRightsForWorkflowTaskTypeDto> AccessRightsForTaskTypes { get; set; }

        #endregion
    }
}
