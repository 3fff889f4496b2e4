namespace IXSALIA.TMWeb.TMWebModel
{
    /// <summary>
    /// Attendance and Unknown sit apart from the contiguous booking kinds.
    /// </summary>
    public enum BookingType
    {
        CommonWorkBooking = 0,
        Come = 1,
        Go = 2,
        OfficialAbsence = 3,
        Break = 4,
        BreakAtWorkstation = 5,
        ShortBreak = 6,
        LongBreak = 7,
        EndOfWork = 8,
        OpenReporting = 9,
        ObjectOpenReporting = 10,
        TroublePlus6 = 11,
        ValidChangePlus6 = 12,
        TimeBooking = 13,
        StaffUsage = 14,
        Attendance = 20,
        Unknown = 100
    }
}
