namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// Result of taking over the residual leave into the following year.
    /// </summary>
    public class TakeOverResidualLeaveInFollowingYearResultDto
    {
        /// <summary>
        /// True if a staff member already had taken-over leave, which was then kept.
        /// </summary>
        public bool TakenOverLeaveAlreadySet { get; set; }
    }
}
