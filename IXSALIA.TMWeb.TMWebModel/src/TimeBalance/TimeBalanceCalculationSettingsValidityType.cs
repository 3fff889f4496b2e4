namespace IXSALIA.TMWeb.TMWebModel.TimeBalance
{
    /// <summary>
    /// Defines the validity of time balance calculation settings.
    /// </summary>
    public enum TimeBalanceCalculationSettingsValidityType
    {
        /// <summary>
        /// Only the first value allows a calculation run; 2 means there is nothing to recalculate.
        /// </summary>
        TimeBalancesCanBeCalculated = 1,
        TimeBalancesAreUpToDate = 2,
        WorkingDaysAreInvalid = 3,
        ClosingDateConflictsWithCalculationDate = 4,
        OriginalCalculationStartDateIsInvalid = 5,
        StaffNeverHasAnyAssignedContract = 6
    }
}
