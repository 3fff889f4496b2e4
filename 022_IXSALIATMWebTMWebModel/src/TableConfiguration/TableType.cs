namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
    /// <summary>
    /// Defines the type of a table.
    /// Depending on the type of the table it defines which columns
    /// may be included into the table and some layout related settings.
    /// </summary>
    public enum TableType
    {
        /// <summary>
        /// Values are fixed integers grouped in numeric ranges per area, so stored table settings
        /// depend on them; never renumber an existing member.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Staff tables use 1 to 3, user tables 10 to 12, staff group tables 20 to 24.
        /// </summary>
        ChooseOfStaff = 1,
        StaffList = 2,
        StaffDetails = 3,

        ChooseUserList = 10,
        UserList = 11,
        UserDetails = 12,

        StaffGroupList = 20,
        StaffGroupTypeWithoutHierarchyList = 21,
        StaffGroupTypeHierarchyList = 22,
        StaffGroupSelectionList = 23,
        /// <summary>
        /// Value 24 follows 23 instead of sitting next to 22, so numeric order does not match the
        /// naming order of the hierarchy lists.
        /// </summary>
        StaffGroupTypeWithHierarchyList = 24,

        WeeklyWorkScheduleList = 30,
        DailyWorkScheduleList = 31,
        DailyWorkScheduleTemplateList = 32,
        FixedBreakList = 33,
        FlexibleBreakList = 34,
        WorkingTimeDependentBreaksList = 35,
        WorkingDayBreaksList = 36,

        ContractList = 40,

        /// <summary>
        /// Booking tables take 50 to 52, and later areas move to steps of 100 to leave room for new
        /// members.
        /// </summary>
        BookingList = 50,
        BookingPairList = 51,
        PairTimeBookingList = 52,

        DistributionModulesList = 60,

        TimeBalanceList = 100,

        ChangeHistoryOfBookings = 200,
        ChangeHistoryOfAbsenceCauses = 201,
        ChangeHistoryOfStaffAbsences = 202,
        ChangeHistoryOfGroupAbsences = 203,

        AbsenceCauseList = 300,
        AbsenceList = 301,
        GroupAbsenceList = 302,
        EvaluatedAbsences = 303,
        AbsenceMonthCalendar = 304,
        AbsenceYearCalendar = 305,
        AbsenceOrganizer = 306,

        HolidayDefinitionList = 400,
        HolidayDateList = 401,

        VariableTimeAccountCorrectionList = 500,
        FixedTimeAccountCorrectionList = 501,
        HolidayTimeAccountCorrectionList = 502,
        AutoVariableTimeAccountCorrectionList = 503,
        AutoFixedTimeAccountCorrectionList = 504,
        AutoIncludedOvertimeTimeAccountCorrectionList = 505,
        PremiumTimeAccountCorrectionList = 506,

        UserDocumentsList = 600,

        LeaveEntitlementDefinitionList = 800,
        LeaveInfoList = 810,

        /// <summary>
        /// From here on, areas are spaced in steps of 100; a new area should take a free hundred.
        /// </summary>
        TimeAccountListList = 900,
        CreditedTimeOverviewList = 1000,
        TimeAccountTrendList = 1100,
        TimeBalanceListList = 1200,
        IrregularityReport = 1300,

        AssignedUsersOfRoleList = 1400,

        WorkingDayListList = 1500,

        PremiumRegulationList = 1600,
        PremiumDefinitionList = 1700,
        /// <summary>
        /// Selection variants take the next number after their base list, as with 1701 after 1700.
        /// </summary>
        SelectPremiumDefinitionList = 1701,

        TimeModelCalendar = 1800,

        ErrorHistoryList = 1900,

        RoleList = 2000,

        WorkingDayProtocolList = 2100,

        /// <summary>
        /// Plus 6 and Plus 7 trouble booking lists sit in separate ranges, 2200 and 2900.
        /// </summary>
        Plus6TroubleBookingsList = 2200,

        TimeAccountOverviewList = 2300,

        ContractAssignmentInfoList = 2400,
        ContractsUsingWeeklyWorkScheduleList = 2500,
        StaffAssignedToWeeklyWorkScheduleList = 2600,

        StaffMandatoryOvertimeList = 2700,
        GroupMandatoryOvertimeList = 2701,

        IrregularityReportStaffVisibilityList = 2800,

        Plus7TroubleBookingsList = 2900,

        DeactivatedStaffList = 3000,

        DayWageTypeList = 3100,
        TimeSpanWageTypeList = 3101,
        AssignedDayWageTypesOfExportDefinitionList = 3102,
        AssignedTimeSpanWageTypesOfExportDefinitionList = 3103,

        ExportDefinitionList = 3200,
        SelectableExportDefinitionList = 3201,

        /// <summary>
        /// Each payroll target gets its own number within 3300, matching the export file types in
        /// UserDocumentType.
        /// </summary>
        StaffWithDeviantStaffNumbersForDalugList = 3300,
        StaffWithDeviantStaffNumbersForLodasList = 3301,
        StaffWithDeviantStaffNumbersForLexwareList = 3302,

        WorkflowOverviewList = 3400,
        WorkflowTasksList = 3401,
        WorkflowsOfCurrentUserList = 3402,
        CustomAbsenceWorkflowTypeList = 3403,

        /// <summary>
        /// Shift schedule tables use tens within 3500, with sub variants taking the units.
        /// </summary>
        ShiftSchedulesList = 3500,
        DailyWorkSchedulesOfShiftScheduleList = 3510,
        DailyShiftSchedulesOfShiftScheduleList = 3520,
        SelectDailyShiftSchedulesOfShiftScheduleList = 3521,
        DailyShiftSchedulesForShiftScheduleVisualizationList = 3522,
        DailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationList = 3523,
        ShiftSequenceDefinitionsOfShiftScheduleList = 3530,
        ShiftGroupsOfShiftScheduleList = 3540,
        SelectShiftGroupsForShiftGroupAssignmentsList = 3541,
        ContractsAssignedToShiftScheduleList = 3550,
        StaffAssignedToShiftScheduleViaContractList = 3551
    }
}
