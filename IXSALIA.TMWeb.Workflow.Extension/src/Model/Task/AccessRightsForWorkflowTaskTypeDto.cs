/*
 * Describes, for one workflow task type, which workflows a user may handle: all of them, their
 * own, or those tied to the staff groups in StaffGroupIds.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Task
{
    public class AccessRightsForWorkflowTaskTypeDto
    {
        #region properties

        public WorkflowTaskType WorkflowTaskType { get; set; }

        public bool All { get; set; }

        public bool Self { get; set; }

        public bool Group { get; set; }

        public IEnumerable<long> StaffGroupIds { get; set; }

        #endregion
    }
}
