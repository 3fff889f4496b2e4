namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType
{
    /// <summary>
    /// An AffectedDaysType specifies the possible affected days type. E.g. holiday workflow needs a period as affected day type, because it needs a start day and an end day.
    /// A correction workflow does only need one day as type because it can only be done for one day.
    /// </summary>
    public enum AffectedDaysTypeWebApi
    {
        /// <summary>
        /// The one
        /// </summary>
        One = 1,

        /// <summary>
        /// The period
        /// </summary>
        Period = 2
    }
}
