/*
 * Enumerates the table kinds known to the table configuration. Each member has an explicit, unique
 * number, so reordering the members does not change any value. Related tables share a numeric
 * block of ten or a hundred, and variants of one table take the next free numbers inside that
 * block. Up to the shift schedule tables the blocks are irregular. From Dashboard on, every member
 * is exactly one hundred above the previous one. Only Unknown is zero, which makes it the value of
 * any TableType that was never assigned.
 */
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
        /// Zero is the default of every enum, so an unset field reads as Unknown. An integer with
        /// no matching member, such as 4, still casts without error, but Enum.IsDefined returns
        /// false for it.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Staff tables occupy 1 to 3, and 4 to 9 are free, so another staff table could take 4
        /// without touching a neighbouring block.
        /// </summary>
        ChooseOfStaff = 1,
        StaffList = 2,
        StaffDetails = 3,

        ChooseUserList = 10,
        UserList = 11,
        UserDetails = 12,

        /// <summary>
        /// Staff group tables use 20 to 24. StaffGroupTypeWithHierarchyList sits at 24, after the
        /// selection list, because 21 to 23 are taken; the listing follows the numbers, not the
        /// pairing with 21 and 22.
        /// </summary>
        StaffGroupList = 20,
        StaffGroupTypeWithoutHierarchyList = 21,
        StaffGroupTypeHierarchyList = 22,
        StaffGroupSelectionList = 23,
        StaffGroupTypeWithHierarchyList = 24,

        WeeklyWorkScheduleList = 30,
        DailyWorkScheduleList = 31,
        DailyWorkScheduleTemplateList = 32,
        FixedBreakList = 33,
        FlexibleBreakList = 34,
        WorkingTimeDependentBreaksList = 35,
        WorkingDayBreaksList = 36,

        ContractList = 40,

        BookingList = 50,
        BookingPairList = 51,
        PairTimeBookingList = 52,

        DistributionModulesList = 60,

        /// <summary>
        /// From here the spacing widens to hundreds, so each area at 100, 200, 300 and so on has
        /// room for up to one hundred variants.
        /// </summary>
        TimeBalanceList = 100,

        ChangeHistoryOfBookings = 200,
        ChangeHistoryOfAbsenceCauses = 201,
        ChangeHistoryOfStaffAbsences = 202,
        ChangeHistoryOfGroupAbsences = 203,

        /// <summary>
        /// Absence tables and calendar views take seven consecutive values, 300 to 306, as do the
        /// correction tables at 500 to 506.
        /// </summary>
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

        /// <summary>
        /// Leave tables step by ten inside the 800 block rather than by one.
        /// </summary>
        LeaveEntitlementDefinitionList = 800,
        LeaveInfoList = 810,

        /// <summary>
        /// From 900 to 1300 each table takes its own hundred instead of sharing a block.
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
        /// A selection variant takes the value one past its base list: 1701 after 1700, 3201 after
        /// 3200, and 3541 after 3540.
        /// </summary>
        SelectPremiumDefinitionList = 1701,

        TimeModelCalendar = 1800,

        ErrorHistoryList = 1900,

        RoleList = 2000,

        WorkingDayProtocolList = 2100,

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

        /// <summary>
        /// The two base wage type lists come first, then their export-definition counterparts in
        /// the same order, 3102 and 3103.
        /// </summary>
        DayWageTypeList = 3100,
        TimeSpanWageTypeList = 3101,
        AssignedDayWageTypesOfExportDefinitionList = 3102,
        AssignedTimeSpanWageTypesOfExportDefinitionList = 3103,

        ExportDefinitionList = 3200,
        SelectableExportDefinitionList = 3201,

        /// <summary>
        /// The three deviant staff number lists are numbered 3300 to 3302 in the same order as the
        /// export file types 1000 to 1002 in UserDocumentType.
        /// </summary>
        StaffWithDeviantStaffNumbersForDalugList = 3300,
        StaffWithDeviantStaffNumbersForLodasList = 3301,
        StaffWithDeviantStaffNumbersForLexwareList = 3302,

        WorkflowOverviewList = 3400,
        WorkflowTasksList = 3401,
        WorkflowsOfCurrentUserList = 3402,
        CustomAbsenceWorkflowTypeList = 3403,

        /// <summary>
        /// The 3500 block nests tens: each shift schedule sub-table gets its own ten (3510, 3520,
        /// 3530, 3540, 3550), and its variants take the following units, for example 3521 to 3523
        /// after 3520.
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
        StaffAssignedToShiftScheduleViaContractList = 3551,

        /// <summary>
        /// Table types named by the table configuration core and its distribution modules; each
        /// takes the next free hundred.
        /// </summary>
        Dashboard = 3600,
        ShiftBaseList = 3700,
        Timeevent = 3800,
        Wptt = 3900,
        WorktypeList = 4000,
        HandlingList = 4100,
        RemarkList = 4200,
        Punchclock = 4300,
        Timematrix = 4400,
        Timeaccount = 4500,
        StaffGroupStaffList = 4600,
        /// <summary>
        /// These three names are in upper snake case, unlike their neighbours. Enum.ToString and a
        /// case-sensitive Enum.Parse use the exact spelling, so renaming a member changes its
        /// string form while its number stays.
        /// </summary>
        WORKFLOW_DEFINITION_STAFF_GROUP_LIST = 4700,
        SHIFT_CYCLE_STAFF_GROUP_LIST = 4800,
        APPRAISAL_PREMIUM_PERIOD_LIST = 4900,
        Timeclip = 5000,
        ShiftList = 5100,
        ShiftCycleList = 5200,
        MinimumLicenseStageTimeclipList = 5300,
        MaximumLicenseStageTimeclipList = 5400,
        /// <summary>
        /// The _WorkTypeSorted variants keep the one-hundred step and take 5500 and 5600 rather
        /// than sub-values of 5300 and 5400.
        /// </summary>
        MinimumLicenseStageTimeclipList_WorkTypeSorted = 5500,
        MaximumLicenseStageTimeclipList_WorkTypeSorted = 5600,
        AdaptedShiftTypeList = 5700,
        AbsenceSubtypeList = 5800,
        ShiftTypesPerWorkTypeList = 5900,
        AdaptedShiftBaseList = 6000,
        AdaptedPlannableClipList = 6100,
        AdaptedDependentShiftCycleAssignmentList = 6200,
        AdaptedShiftCycleList = 6300,
        OccupancyDefinition = 6400,
        OccupancyDefinitionDependency = 6500,
        StaffGroupingAssignmentList = 6600,
        StaffGroupingDefinitionLevelRestrictionList = 6700,
        StaffGroupingAssignmentLevelRestrictionList = 6800,
        StaffGroupingDefinitionList = 6900,
        StaffGroupingLevelList = 7000,
        StaffGroupingDefinitionAssignmentList = 7100,
        StaffGroupingLevelAssignmentList = 7200,
        RequirementGrouping = 7300,
        PayBatchElement = 7400,
        PayBatch = 7500,
        PayCalculationCode = 7600,
        CodeMappingForExportType = 7700,
        CodeMappingForImportType = 7800,
        ExportArchiveDataLifetime = 7900,
        ImportArchiveDataLifetime = 8000,
        AccessTokenType = 8100,
        AccessTokenTypeAuthorization = 8200,
        NotificationGroup = 8300,
        NotificationGroupAssignment = 8400,
        HelpLinkType = 8500,
        HelpLinkUrlPattern = 8600,
        HelpLinkValue = 8700,
        HelpLinkProvider = 8800,
        TimeaccountOvertimePermitList = 8900,
        TimeaccountOvertimePermitVersionList = 9000,
        OvertimeContractDefinitionTimeaccountList = 9100,
        OvertimeContractDefinitionAccruedVersionTimeaccountList = 9200,
        OvertimeContractDefinitionDependentVersionTimeaccountList = 9300,
        GuiLayoutVersionShiftCycleReleasePeriodList = 9400,
        GuiLayoutVersionList = 9500,
        CalendarPeriodList = 9600,
        ReferencePeriodList = 9700,
        WorkflowDistributionStateList = 9800,
        AdaptedWorkflowDistributionStateList = 9900,
        WorkflowTransitionList = 10000,
        WorkflowStepList = 10100,
        AdaptedDependentWorkflowTransitionList = 10200,
        AdaptedDependentWorkflowDistributionStateList = 10300,
        TimeBalanceDistributionView = 10400,
        StaffDistributionView = 10500,
        StaffGroupingDistributionView = 10600,
        StaffGroupDistributionView = 10700,
        StaffGroupingDefinitionDistributionView = 10800,
        TimeaccountDistributionView = 10900,
        PayrollSystemExportDistributionView = 11000,
        PayrollSystemExportDistributionIndividualInformationView = 11100,
        PayrollSystemExportDistributionTimeBalanceView = 11200,
        WorkflowListAppraisalStates = 11300,
        WorkflowListWorkflowDependedAppraisalStates = 11400,
        WorkflowReferenceReferenced = 11500,
        WorkflowTypePredecessorSuccessorList = 11600,
        ShiftDistributionView = 11700,
        ShiftCycleDistributionView = 11800,
        ShiftCycleStepDistributionView = 11900,
        ShiftCycleStepPartsDistributionView = 12000,
        ShiftTypeDistributionView = 12100,
        ShiftValidityDurationsDistributionView = 12200,
        ShiftSpecialDayDependenciesDistributionView = 12300,
        ShiftWorkTimeDistributionView = 12400,
        ShiftWorkTimeDetailsDistributionView = 12500,
        ShiftCategoryList = 12600,
        ShiftworkAttributeList = 12700,
        /// <summary>
        /// With every step at one hundred, a member added after OrderItemTable would take 12900.
        /// </summary>
        OrderItemTable = 12800
    }
}
