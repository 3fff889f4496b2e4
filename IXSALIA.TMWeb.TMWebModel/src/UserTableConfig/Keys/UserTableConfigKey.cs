namespace IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys
{
    /// <summary>
    /// Defines the keys that are used to identify a user table configuration.
    /// </summary>
    public enum UserTableConfigKey
    {
        MonthSelection = 1,
        AbsenceEvaluationViewType = 2,
        AbsenceEvaluationShowAllocatedTimeAndPercentualAmount = 3,
        ExecutedWorkTaskCountSpecificDays = 4,
        /// <summary>
        /// Misc at 999 keeps room for new specific keys below it.
        /// </summary>
        Misc = 999
    }
}
