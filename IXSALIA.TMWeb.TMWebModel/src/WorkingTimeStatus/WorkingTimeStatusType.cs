namespace IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus
{
    /// <summary>
    /// Defines types of working time status
    /// </summary>
    public enum WorkingTimeStatusType
    {
        Unknown = 0,
        WorkingTime = 1,
        NoWorkingTime = 2,
        /// <summary>
        /// Unknown is 0, the value of an unset field.
        /// </summary>
        OfficalAbsence = 3,
        Break = 4
    }
}
