/*
 * Web API list of working day evaluation result columns, numbered 1 to 17 without gaps; zero is
 * unnamed, so an unset value matches no column, and each member keeps its explicit number whatever
 * its position.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration
{
    public enum WorkingDayEvaluationResultColumnTypeWebApi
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
