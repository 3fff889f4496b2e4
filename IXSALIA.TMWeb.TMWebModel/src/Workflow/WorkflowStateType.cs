namespace IXSALIA.TMWeb.TMWebModel.Workflow
{
    /// <summary>
    /// Defines the state of a workflow.
    /// </summary>
    public enum WorkflowStateType
    {
        /// <summary>
        /// Numbers are not consecutive; the examination stages take 6 to 8.
        /// </summary>
        InProgress = 3,
        Concluded = 5,

        InPreexamination = 6,
        InExamination = 7,
        InApproval = 8
    }
}
