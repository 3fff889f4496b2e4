/*
 * Numbers the columns of the staff info time balance list; the spreadsheet export reuses these
 * values to look up translated column headers.
 */
namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column;

public enum ColumnType
{
    /// <summary>
    /// The members start at 1, so a default value of 0 matches no column.
    /// </summary>
    Date = 1,
    Weekday = 2,
    MandatoryOvertimeAndHoliday = 3,
    AbsenceAbbreviation = 4,
    BookedPair = 5,
    AdjustedPair = 6,
    RawDurationOfPair = 7,
    TotalBookedWorkingTimes = 8,
    TotalBookedWorkingTimesDeduction = 9,
    TotalTimeOfDay = 10,
    TotalTimeOfWeek = 11,
    AllocatedTime = 12,
    BookedBreaks = 13,
    BreakCorrection = 14,
    Break = 15,
    WorkingTimesCorrection = 16,
    AbsenceTime = 17,
    BalanceChangeWithoutTimeAccountCorrection = 18,
    TimeAccountCorrection = 19,
    Balance = 20,
    OfficialAbsenceTime = 21,
    MandatoryOvertime = 22,
    PremiumDefinition = 23,
    DailyShiftScheduleInfo = 24
}
