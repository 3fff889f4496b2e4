/*
 * Validity outcomes for a working day. Valid is 0 and therefore the default value; 100 and 200
 * cover a missing contract and a missing work schedule, and 300 to 311 run without gaps. The names
 * keep the casing they were declared with.
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public enum WorkingDayValidityType
    {
        Valid = 0,
        ContractIsNotAvailable = 100,
        WorkScheduleForContractIsNotAvailable = 200,
        NoAssignedShiftGroupForShiftSchedule = 300,
        InvalidAssignedShiftGroupForShiftSchedule = 301,
        NoShiftWorker = 302,
        Invalid = 303,
        HOLIDAY = 304,
        INVALID_FOR_MAXIMAL_CREDITING_HOURS_PER_DAY = 305,
        FLEX_BLOCK_TIME_RANGES_VIOLATION = 306,
        FLEX_LUNCH_BREAK_TIME_RANGES_VIOLATION = 307,
        EvaluationFailed = 308,
        Unknown = 309,
        MALUS = 310,
        ExcludedFromEvaluation = 311
    }
}
