using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange.History;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    /// <summary>
    /// Enumeration of the possible dates to filter a workflow
    /// </summary>
    public enum FilterWorkflowDateType
    {
        /// <summary>
        /// The creation date
        /// </summary>
        Creation = 1,

        /// <summary>
        /// The action date. This could be the date of each <see cref="WorkflowStateChangeHistoryEntry"/> or the start/end date of the workflow
        /// </summary>
        Action = 2
    }
}
