using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
    /// The workflow result type used for workflow absences (<see cref="AbsenceWorkflowDto"/>)
    /// </summary>
    public enum WorkflowResultTypeWebApi
    {
        /// <summary>
        /// The accepted result type
        /// </summary>
        Accepted = 1,

        /// <summary>
        /// The rejected result type
        /// </summary>
        Rejected = 2
    }
}
