/*
 * Enumerates user rights with explicit numbers grouped by area. Each area owns a range, such as
 * the 400s for absences or the 2500s for workflows, and related rights within a range take
 * neighbouring values. The numbers are not contiguous: 2, 5 and 12, for example, are not members,
 * so an integer cast to this type need not name any right.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.UserRight
{
    /// <summary>
    /// Defines all user rights used in IXSALIA Time Management Web.
    /// </summary>
    public enum UserRightType
    {
        /// <summary>
        /// Within an area, a See right and an Administrate right often sit on adjacent values, as
        /// with 50 and 51, 70 and 71, or 1000 and 1001.
        /// </summary>
        SeeStaffDetailed = 1,
        AdministrateExistingStaff = 3,
        CreateStaff = 4,
        DoTimebooking = 10,
        AdministrateTimeBooking = 11,
        SeeTimeBookings = 13,
        CompleteTimeBookings = 15,
        SeeTableau = 21,
        SeeTimeBalances = 23,
        OwnTimeBalancesShow = 24,
        AdministrateUser = 30,
        SeeUserDetailed = 34,
        AssignSpecialRole = 35,
        AdministrateRole = 40,
        SeeRolesAndRights = 43,
        SeeDistributionModule = 50,
        AdministrateDistributionModule = 51,
        SeeStaffGroupsAndTypesAndHierarchies = 70,
        AdministrateStaffGroupsAndTypesAndHierarchies = 71,
        AdministrateStaffGroups = 75,
        AdministrateWorkingTimeRules = 200,
        AdministrateDailyWorkScheduleTemplate = 220,
        ChangeHistory = 300,
        AdministrateAbsenceCauses = 401,
        SeeAbsenceEntries = 402,
        AdministrateAbsenceEntries = 403,
        SeeAbsenceEvaluation = 406,
        SeeAbsenceOverviews = 407,
        AdministrateHolidayDefinitions = 501,
        SeeHolidays = 502,
        /// <summary>
        /// Program parameter rights alternate change and see from 600 to 603, and configuration
        /// analysis at 604 ends the run.
        /// </summary>
        ChangeTechnicalProgramParameter = 600,
        SeeTechnicalProgramParameter = 601,
        ChangeBusinessProgramParameter = 602,
        SeeBusinessProgramParameter = 603,
        PerformConfigurationAnalysis = 604,
        AdministrateTimeAccount = 700,
        AdministrateAllUserDocuments = 800,
        SeeLeaveEntitlementDefinitions = 1000,
        AdministrateLeaveEntitlementDefinitions = 1001,
        SeeLeaveInformation = 1002,
        PerformDataImport = 1100,
        PerformIrregularityReport = 1200,
        PerformTestDataGeneration = 1300,
        ChangeDefaultTableDescriptions = 1400,
        SeeWorkingStatus = 1500,
        SeeWorkingDayList = 1600,
        UseWidgetForStaffInformation = 1700,
        SeeWorkingDayProtocol = 1800,
        AdministrateCustomStaffMasterDataDefinitions = 1900,
        AdministrateTroubleBookings = 2000,
        AdministrateMandatoryOvertime = 2100,
        SeePayrollSystemExportSettings = 2200,
        AdministratePayrollSystemExportSettings = 2201,
        PerformPayrollSystemExport = 2202,
        ExportStaffData = 2300,
        PerformEvaluationExport = 2400,
        /// <summary>
        /// Workflow rights form one unbroken run from 2501 to 2519, so any new workflow right must
        /// come after 2519 or outside this range.
        /// </summary>
        InitiateTimeBookingWorkflow = 2501,
        UseWorkflowOverview = 2502,
        CompleteTimeBookingWorkflows = 2503,
        SeeOwnWorkflowTasks = 2504,
        ExamineTimeBookingWorkflows = 2505,
        ApproveTimeBookingWorkflows = 2506,
        PreexamineTimeBookingWorkflows = 2507,
        /// <summary>
        /// Absence and custom absence rights list initiate, complete, examine, approve and
        /// preexamine in the same order, at 2508 to 2512 and at 2515 to 2519.
        /// </summary>
        InitiateAbsenceWorkflow = 2508,
        CompleteAbsenceWorkflows = 2509,
        ExamineAbsenceWorkflows = 2510,
        ApproveAbsenceWorkflows = 2511,
        PreexamineAbsenceWorkflows = 2512,
        SeeUsersWithAvailableTaskOfSpecificWorkflow = 2513,
        DeleteCustomWorkflowTypes = 2514,
        InitiateCustomAbsenceWorkflow = 2515,
        CompleteCustomAbsenceWorkflows = 2516,
        ExamineCustomAbsenceWorkflows = 2517,
        ApproveCustomAbsenceWorkflows = 2518,
        PreexamineCustomAbsenceWorkflows = 2519,
        /// <summary>
        /// Shift rights start at 2604; 2600 to 2603 are not members.
        /// </summary>
        SeeShiftAllocation = 2604,
        EditShiftAllocation = 2605,
        SeeShiftScheduleVisualization = 2606,
        SeeShiftScheduleWithStaffAssignmentVisualization = 2607
    }
}
