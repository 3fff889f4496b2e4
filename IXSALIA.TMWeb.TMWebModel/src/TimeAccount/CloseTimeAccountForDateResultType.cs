namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
    /// <summary>
    /// Defines what happened, when a time account should be closed at a specific date.
    /// </summary>
    public enum CloseTimeAccountForDateResultType
    {
        /// <summary>
        /// Values 2 to 5 match CloseTimeAccountForDateStateType by number, so a failed check can be
        /// passed on as the same value.
        /// </summary>
        Successful = 1,
        ClosingDateForTimeAccountIsTooLate = 2,
        StaffNeverHasAnyAssignedContract = 3,
        ClosingDateForTimeAccountIsBeforeFirstContractAssignment = 4,
        TimeAccountIsNotCalculatedAtClosingDate = 5,
        InternalError = 6
    }
}
