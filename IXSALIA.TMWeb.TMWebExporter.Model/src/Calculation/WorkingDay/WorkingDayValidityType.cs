/*
 * Lists why a working day can or cannot be evaluated. 0 means valid, and the error codes are
 * grouped by hundreds: contract problems, work schedule problems and shift problems.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Calculation.WorkingDay
{
    public enum WorkingDayValidityType
    {
        /// <summary>
        /// Valid is 0, so a default-initialised value reads as valid.
        /// </summary>
        Valid = 0,
        ContractIsNotAvailable = 100,
        WorkScheduleForContractIsNotAvailable = 200,
        NoAssignedShiftGroupForShiftSchedule = 300,
        InvalidAssignedShiftGroupForShiftSchedule = 301,
        NoShiftWorker = 302
    }
}
