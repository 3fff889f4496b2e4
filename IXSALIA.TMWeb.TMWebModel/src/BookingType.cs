/*
 * Booking kinds numbered 0 to 36 without gaps, plus Unknown at 100. An unset value is 0, which is
 * CommonWorkBooking, not Unknown.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public enum BookingType
    {
        CommonWorkBooking = 0,
        /// <summary>
        /// Come and Go are 1 and 2 here but 3 and 2 in Calvemex5BookingType, so a numeric cast
        /// between the two types does not keep the names.
        /// </summary>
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
        UserCreated = 15,
        CostCenterStart = 16,
        CostCenterEnd = 17,
        Break1Start = 18,
        Break1End = 19,
        Attendance = 20,
        Break2Start = 21,
        TransferredGoWithoutPreviousCome = 22,
        Work = 23,
        WalkoutReturn = 24,
        BreakWorkStart = 25,
        PrivateBreakStart = 26,
        PrivateBreakEnd = 27,
        IrregularBreakStart = 28,
        AdHocBookingCharCalculated = 29,
        DoctorVisit = 30,
        Illness = 31,
        Vacation = 32,
        Other = 33,
        Info = 34,
        Delegation = 35,
        Cancel = 36,
        /// <summary>
        /// Unknown is set apart at 100, so new kinds can continue at 37 without reaching it.
        /// </summary>
        Unknown = 100
    }
}
