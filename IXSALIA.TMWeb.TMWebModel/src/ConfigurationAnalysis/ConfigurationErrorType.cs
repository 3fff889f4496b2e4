/*
 * Configuration error codes grouped by hundreds: 0 to 2 for weekly work schedules, 100 to 102 for
 * contracts, 200 and 201 for staff assignments, and 300 for shift schedules.
 */
namespace IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis
{
    public enum ConfigurationErrorType
    {
        WeeklyWorkScheduleIsNotValid = 0,

        WeeklyWorkScheduleNotEveryWeekdayHasAssignedWorkSchedule = 1,

        WeeklyWorkScheduleBookingTimeFrameOfAnyWorkingDayIsNotFittingInValidityTimePeriod =
            2,

        ContractWorkScheduleIsNotAssigned = 100,

        ActiveContractWithInvalidExportSettings = 101,

        InactiveContractWithInvalidExportSettings = 102,

        StaffNeverHasAnyContractAssignment = 200,

        StaffHasOccasionallyMissingContractAssignment = 201,

        ActiveShiftScheduleNotCompletelyConfigured = 300,

        /// <summary>
        /// 0x2710 is 10000, and the three members after it take 10001, 10002 and 10003 by implicit
        /// numbering.
        /// </summary>
        NoDefinedStaffGroup = 0x2710,

        NoDefinedStaffGroupType,

        NoDefinedHolidayDefinition,

        NoDefinedAbsenceCause,
    }
}
