/*
 * Attendance states numbered 0 to 11 without gaps. The default value 0 is Attendant, and Unknown
 * is 10 rather than last.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public enum AttendanceStatusType
    {
        Attendant = 0,
        Absent = 1,
        OfficialAbsent = 2,
        Break = 3,
        ShortBreak = 4,
        LongBreak = 5,
        EndOfWork = 6,
        PrivateBreak = 7,
        PrivateBreakEnded = 8,
        IrregularBreak = 9,
        Unknown = 10,
        AdHocBookingCharCalculated = 11
    }
}
