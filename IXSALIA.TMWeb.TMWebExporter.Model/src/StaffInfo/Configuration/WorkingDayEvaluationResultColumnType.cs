/*
 * Names the columns a working day evaluation result can show, numbered 1 to 17. Many match
 * IGenericTimeSpansContainer properties, and the rest add day and week totals, balance, premium
 * definitions and shift schedule info.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration
{
    public enum WorkingDayEvaluationResultColumnType
    {
        TotalBookedWorkingTimes = 1,
        TotalBookedWorkingTimesDeduction = 2,
        TotalTimeOfDay = 3,
        TotalTimeOfWeek = 4,
        AllocatedTime = 5,
        BookedBreaks = 6,
        BreakCorrection = 7,
        Break = 8,
        WorkingTimesCorrection = 9,
        AbsenceTime = 10,
        BalanceChangeWithoutTimeAccountCorrection = 11,
        TimeAccountCorrection = 12,
        Balance = 13,
        OfficialAbsenceTime = 14,
        MandatoryOvertime = 15,
        PremiumDefinition = 16,
        DailyShiftScheduleInfo = 17
    }
}
