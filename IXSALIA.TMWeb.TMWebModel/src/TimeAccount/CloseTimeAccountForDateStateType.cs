namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
    /// <summary>
    /// Defines whether a time account can be closed or what prevents the
    /// closing.
    /// </summary>
    public enum CloseTimeAccountForDateStateType
    {
        /// <summary>
        /// Only IsClosable allows closing; 6 has no counterpart in the result type.
        /// </summary>
        IsClosable = 1,
        ClosingDateForTimeAccountIsTooLate = 2,
        StaffNeverHasAnyAssignedContract = 3,
        ClosingDateForTimeAccountIsBeforeFirstContractAssignment = 4,
        TimeAccountIsNotCalculatedAtClosingDate = 5,
        TimeAccountIsAlreadyClosedAtDate = 6
    }
}
