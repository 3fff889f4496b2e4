using IXSALIA.Library.Utils.Security;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.Feature
{
    /// <summary>
    /// This feature type defines possible features a staff role can have.<br/>
    /// For developers: To extend please add attribute 'newItemAddNotAllowed: true' in TypeScript class 'FeatureValuesForCreateOrUpdate'.
    /// </summary>
    public enum FeatureTypeAppApi
    {
        /// <summary>
        /// The staff role allows to see staff master data lists.
        /// </summary>
        [FunctionDescribableEnum(Description = "See staff master data list")]
        SeeStaffMasterDataList = 0,
        /// <summary>
        /// The staff role allows to see detailed staff.
        /// </summary>
        [FunctionDescribableEnum(Description = "See staff detail")]
        SeeStaffDetailed = 1,
        /// <summary>
        /// The staff role allows to create new staff.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create staff")]
        CreateStaff = 3,
        /// <summary>
        /// The staff role allows to delete staff.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete staff")]
        DeleteStaff = 4,
        /// <summary>
        /// The staff role allows to edit staff master data.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit staff master data ")]
        EditStaff = 5,
        /// <summary>
        /// The staff role allows to do time bookings.
        /// </summary>
        [FunctionDescribableEnum(Description = "Do time bookings")]
        DoTimebooking = 10,
        /// <summary>
        /// The staff role allows to edit and delete time bookings.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit time bookings")]
        EditTimeBooking = 11,
        /// <summary>
        /// The staff role allows to see time bookings.
        /// </summary>
        [FunctionDescribableEnum(Description = "See time bookings")]
        SeeTimeBookings = 13,
        /// <summary>
        /// The staff role allows to delete time bookings.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete time bookings")]
        DeleteTimeBookings = 14,
        /// <summary>
        /// The staff role allows to supplement time bookings.
        /// </summary>
        [FunctionDescribableEnum(Description = "Supplement time bookings")]
        SupplementTimeBookings = 15,
        /// <summary>
        /// The staff role allows to correct time booking types.
        /// </summary>
        [FunctionDescribableEnum(Description = "Correct time booking type")]
        CorrectBookingType = 16,
        /// <summary>
        /// The staff role allows to see the tableau.
        /// </summary>
        [FunctionDescribableEnum(Description = "See tableau")]
        SeeTableau = 21,
        /// <summary>
        /// The staff role allows to see time balances list.
        /// </summary>
        [FunctionDescribableEnum(Description = "See time balance list")]
        SeeTimeBalanceList = 23,
        /// <summary>
        /// The staff role allows to see a time account list.
        /// </summary>
        [FunctionDescribableEnum(Description = "See time account list")]
        SeeTimeAccountList = 24,
        /// <summary>
        /// The staff role allows to create users.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create user")]
        CreateUser = 30,
        /// <summary>
        /// The staff role allows to edit users.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit user")]
        EditUser = 31,
        /// <summary>
        /// The staff role allows to delete users.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete user")]
        DeleteUser = 32,
        /// <summary>
        /// The staff role allows to see the user list.
        /// </summary>
        [FunctionDescribableEnum(Description = "See user list")]
        SeeUserList = 33,
        /// <summary>
        /// The staff role allows to see detailed user information.
        /// </summary>
        [FunctionDescribableEnum(Description = "See user detail")]
        SeeUserDetailed = 34,
        /// <summary>
        /// The staff role allows to create roles.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create roles")]
        CreateRole = 40,
        /// <summary>
        /// The staff role allows to edit roles.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit role features")]
        EditRole = 41,
        /// <summary>
        /// The staff role allows to delete roles.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete roles")]
        DeleteRole = 42,
        /// <summary>
        /// The staff role allows to see roles and rights.
        /// </summary>
        [FunctionDescribableEnum(Description = "See roles and role features")]
        SeeRolesAndRights = 43,
        /// <summary>
        /// The staff role allows to copy roles.
        /// </summary>
        [FunctionDescribableEnum(Description = "Copy roles")]
        CopyRole = 44,
        /// <summary>
        /// The staff role allows to assign roles without any restriction.
        /// </summary>
        [FunctionDescribableEnum(Description = "Assign roles w/o any restriction")]
        AssignRoleWithNoRestriction = 45,
        /// <summary>
        /// The staff role allows to assign roles with self restriction.
        /// </summary>
        [FunctionDescribableEnum(Description = "Assign roles w/ self restriction")]
        AssignRoleWithSelfRestriction = 46,
        /// <summary>
        /// The staff role allows to assign roles with group restriction.
        /// </summary>
        [FunctionDescribableEnum(Description = "Assign roles w/ group restriction")]
        AssignRoleWithGroupRestriction = 47,
        /// <summary>
        /// The staff role allows to assign normal roles.
        /// </summary>
        [FunctionDescribableEnum(Description = "Assign normal roles")]
        AssignNormalRole = 48,
        /// <summary>
        /// The staff role allows to assign special role.
        /// </summary>
        [FunctionDescribableEnum(Description = "Assign special roles (Superuser, System Maintainer)")]
        AssignSpecialRole = 49,
        /// <summary>
        /// The staff role allows to set default role
        /// </summary>
        [FunctionDescribableEnum(Description = "Set default role for staff")]
        SetDefaultRoleForStaff = 50,
        /// <summary>
        /// The staff role allows to see the distribution module on the settings page.
        /// </summary>
        [FunctionDescribableEnum(Description = "See distribution modules")]
        SeeDistributionModule = 60,
        /// <summary>
        /// The staff role allows to insert a distribution module.
        /// </summary>
        [FunctionDescribableEnum(Description = "Insert distribution modules")]
        InsertDistributionModule = 61,
        /// <summary>
        /// The staff role allows to see staff groups, staff types and staff hierarchies.
        /// </summary>
        [FunctionDescribableEnum(Description = "See staff groups and types and hierarchies")]
        SeeStaffGroupsAndTypesAndHierarchies = 70,
        /// <summary>
        /// The staff role allows to administrate staff groups, staff types and staff hierarchies.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate staff groups and types and hierarchies")]
        AdministrateStaffGroupsTypesAndHierarchies = 71,
        /// <summary>
        /// The staff role allows to administrate staff groups.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate staff groups")]
        AdministrateStaffGroups = 75,
        /// <summary>
        /// The staff role allows to see the contract list.
        /// </summary>
        [FunctionDescribableEnum(Description = "See contract list")]
        SeeContract = 100,
        /// <summary>
        /// The staff role allows to create contracts.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create contracts")]
        CreateContract = 101,
        /// <summary>
        /// The staff role allows to edit contracts.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit contracts")]
        EditContract = 102,
        /// <summary>
        /// The staff role allows to delete contracts.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete contracts")]
        DeleteContract = 103,
        /// <summary>
        /// The staff role allows to see contract assignments.
        /// </summary>
        [FunctionDescribableEnum(Description = "See contract assignments")]
        SeeContractAssignment = 104,
        /// <summary>
        /// The staff role allows to create contract assignments.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create contract assignments")]
        CreateContractAssignment = 105,
        /// <summary>
        /// The staff role allows to delete contract assignments.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete contract assignments")]
        DeleteContractAssignment = 107,
        /// <summary>
        /// The staff role allows to see weekly work schedules.
        /// </summary>
        [FunctionDescribableEnum(Description = "See weekly work schedules")]
        SeeWeeklyWorkSchedule = 200,
        /// <summary>
        /// The staff role allows to create weekly work schedules.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create weekly work schedules")]
        CreateWeeklyWorkSchedule = 201,
        /// <summary>
        /// The staff role allows to edit weekly work schedules.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit weekly work schedules")]
        EditWeeklyWorkSchedule = 202,
        /// <summary>
        /// The staff role allows to delete weekly work schedules.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete weekly work schedules")]
        DeleteWeeklyWorkSchedule = 203,
        /// <summary>
        /// The staff role allows to copy weekly work schedules.
        /// </summary>
        [FunctionDescribableEnum(Description = "Copy weekly work schedules")]
        CopyWeeklyWorkSchedule = 204,
        /// <summary>
        /// The staff role allows to see and use daily work schedule templates.
        /// </summary>
        [FunctionDescribableEnum(Description = "See and use daily work schedule templates")]
        SeeAndUseDailyWorkScheduleTemplate = 220,
        /// <summary>
        /// The staff role allows to create daily work schedule templates.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create daily work schedule templates")]
        CreateDailyWorkScheduleTemplate = 221,
        /// <summary>
        /// The staff role allows to edit daily work schedule templates.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit daily work schedule templates")]
        EditDailyWorkScheduleTemplate = 222,
        /// <summary>
        /// The staff role allows to delete daily work schedule templates.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete daily work schedule templates")]
        DeleteDailyWorkScheduleTemplate = 223,
        /// <summary>
        /// The staff role allows to see weekly work schedule assignments.
        /// </summary>
        [FunctionDescribableEnum(Description = "See weekly work schedules assignments")]
        SeeWeeklyWorkScheduleAssignments = 224,
        /// <summary>
        /// The staff role allows to see the changes by user.
        /// </summary>
        [FunctionDescribableEnum(Description = "See change history")]
        SeeChangeHistory = 300,
        /// <summary>
        /// The staff role allows to edit changes by user.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit change history")]
        EditChangeHistory = 301,
        /// <summary>
        /// The staff role allows to see absence causes.
        /// </summary>
        [FunctionDescribableEnum(Description = "See absence causes")]
        SeeAbsenceCauses = 400,
        /// <summary>
        /// The staff role allows to administrate absence causes.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate absence causes")]
        AdministrateAbsenceCauses = 401,
        /// <summary>
        /// The staff role allows to see absences.
        /// </summary>
        [FunctionDescribableEnum(Description = "See absences")]
        SeeAbsences = 402,
        /// <summary>
        /// The staff role allows to administrate absences.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate absences")]
        AdministrateAbsences = 403,
        /// <summary>
        /// The staff role allows to see group absences.
        /// </summary>
        [FunctionDescribableEnum(Description = "See group absences")]
        SeeGroupAbsences = 404,
        /// <summary>
        /// The staff role allows to administrate group absences.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate group absences")]
        AdministrateGroupAbsences = 405,
        /// <summary>
        /// The staff role allows to see absence evaluation.
        /// </summary>
        [FunctionDescribableEnum(Description = "See absence evaluation")]
        SeeAbsenceEvaluation = 406,
        /// <summary>
        /// The staff role allows to see absence calendar.
        /// </summary>
        [FunctionDescribableEnum(Description = "See absence calendar")]
        SeeAbsenceCalendar = 407,
        /// <summary>
        /// The staff role allows to see absence organizer.
        /// </summary>
        [FunctionDescribableEnum(Description = "See absence organizer")]
        SeeAbsenceOrganizer = 408,
        /// <summary>
        ///The staff role allows to see holiday definitions.
        /// </summary>
        [FunctionDescribableEnum(Description = "See holiday definitions")]
        SeeHolidayDefinitions = 500,
        /// <summary>
        /// The staff role allows to administrate holiday definitions.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate holiday definitions")]
        AdministrateHolidayDefinitions = 501,
        /// <summary>
        /// The staff role allows to see holidays.
        /// </summary>
        [FunctionDescribableEnum(Description = "See holidays")]
        SeeHolidays = 502,
        /// <summary>
        /// The staff role allows to edit program parameters for evaluations.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit program parameters for evaluations")]
        EditProgramParametersForEvaluations = 602,
        /// <summary>
        /// The staff role allows to see program parameters for evaluations.
        /// </summary>
        [FunctionDescribableEnum(Description = "See program parameters for evaluations")]
        SeeProgramParametersForEvaluations = 603,
        /// <summary>
        /// The staff role allows to perform a configuration analysis.
        /// </summary>
        [FunctionDescribableEnum(Description = "Perform configuration analysis")]
        PerformConfigurationAnalysis = 604,
        /// <summary>
        /// The staff role allows to see technical program parameters.
        /// </summary>
        [FunctionDescribableEnum(Description = "See technical program parameters")]
        SeeTechnicalProgramParameters = 605,
        /// <summary>
        /// The staff roles allows to edit technical program parameters.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit technical program parameters")]
        EditTechnicalProgramParameters = 606,
        /// <summary>
        /// The staff role allow to administrate time accounts.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate time account")]
        AdministrateTimeAccount = 700,
        /// <summary>
        /// The staff role allows to see time account corrections.
        /// </summary>
        [FunctionDescribableEnum(Description = "See time account corrections")]
        SeeTimeAccountCorrections = 701,
        /// <summary>
        /// The staff role allows corrections of the time account manually.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate manual time account corrections")]
        AdministrateManualTimeAccountCorrections = 702,
        /// <summary>
        /// The staff role allows to administrate its own user documents.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate own user documents")]
        AdministrateOwnUserDocuments = 800,
        /// <summary>
        /// The staff role allows to administrate all user documents.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate all user documents")]
        AdministrateAllUserDocuments = 801,
        /// <summary>
        /// The staff role allows to see leave entitlement definitions.
        /// </summary>
        [FunctionDescribableEnum(Description = "See leave entitlement definitions")]
        SeeLeaveEntitlementDefinitions = 1000,
        /// <summary>
        /// The staff role allows to create leave entitlement definitions.
        /// </summary>
        [FunctionDescribableEnum(Description = "Create leave entitlement definitions")]
        CreateLeaveEntitlementDefinitions = 1001,
        /// <summary>
        /// The staff role allows to edit leave entitlement definitions.
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit leave entitlement definitions")]
        EditLeaveEntitlementDefinitions = 1002,
        /// <summary>
        /// The staff role allows to delete leave entitlement definitions.
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete leave entitlement definitions")]
        DeleteLeaveEntitlementDefinitions = 1003,
        /// <summary>
        /// The staff role allows to set leave entitlements of staff.
        /// </summary>
        [FunctionDescribableEnum(Description = "Set leave entitlement of staff")]
        SetLeaveEntitlementOfStaff = 1004,
        /// <summary>
        /// The staff role allow sto see leave info lists.
        /// </summary>
        [FunctionDescribableEnum(Description = "See leave info list")]
        SeeLeaveInfoList = 1100,
        /// <summary>
        /// The staff role allows to see the credited time overview.
        /// </summary>
        [FunctionDescribableEnum(Description = "See credited times overview")]
        SeeCreditedTimeOverview = 1200,
        /// <summary>
        /// The staff role allows to perform a data import.
        /// </summary>
        [FunctionDescribableEnum(Description = "Perform data import")]
        PerformDataImport = 1300,
        /// <summary>
        /// The staff role allows to select staff.
        /// </summary>
        [FunctionDescribableEnum(Description = "Select staff")]
        SelectStaff = 1400,
        /// <summary>
        /// The staff role allows to select staff groups.
        /// </summary>
        [FunctionDescribableEnum(Description = "Select staff groups")]
        SelectStaffGroups = 1401,
        /// <summary>
        /// The staff role allows to see the time account trend.
        /// </summary>
        [FunctionDescribableEnum(Description = "See time account trend")]
        SeeTimeAccountTrend = 1500,
        /// <summary>
        /// The staff role allows to perform an irregularity report.
        /// </summary>
        [FunctionDescribableEnum(Description = "Perform irregularity report")]
        PerformIrregularityReport = 1600,
        /// <summary>
        /// The staff role allows to perform a test data generation.
        /// </summary>
        [FunctionDescribableEnum(Description = "Perform test data generation")]
        PerformTestDataGeneration = 1700,
        /// <summary>
        /// The staff role allows to perform a system diagnosis.
        /// </summary>
        [FunctionDescribableEnum(Description = "Perform system diagnosis")]
        PerformSystemDiagnosis = 1701,
        /// <summary>
        /// The staff role allows to use the error history.
        /// </summary>
        [FunctionDescribableEnum(Description = "Use error history")]
        UseErrorHistory = 1702,
        /// <summary>
        /// The staff role allows to administrate mail notification settings of the error history.
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate mail-notification settings of error history")]
        AdministrateMailNotificationSettingsOfErrorHistory = 1703,
        /// <summary>
        /// The staff role allows to change its own table print description.
        /// </summary>
        [FunctionDescribableEnum(Description = "Change own table print descriptions")]
        ChangeOwnTablePrintDescriptions = 1800,
        /// <summary>
        /// The staff role allows to change the default table print description.
        /// </summary>
        [FunctionDescribableEnum(Description = "Change default table print descriptions")]
        ChangeDefaultTablePrintDescriptions = 1801,
        /// <summary>
        /// The staff role allows to change its own table view description.
        /// </summary>
        [FunctionDescribableEnum(Description = "Change own table view descriptions")]
        ChangeOwnTableViewDescriptions = 1810,
        /// <summary>
        /// The staff role allows to change the default table view description.
        /// </summary>
        [FunctionDescribableEnum(Description = "Change default table view descriptions")]
        ChangeDefaultTableViewDescriptions = 1811,
        /// <summary>
        /// The staff role allows to see the working time status board.
        /// </summary>
        [FunctionDescribableEnum(Description = "See working time status board")]
        SeeWorkingTimeStatusBoard = 1900,
        /// <summary>
        /// The staff role allows to configure the working time status board.
        /// </summary>
        [FunctionDescribableEnum(Description = "Configure working time status board")]
        ConfigureWorkingTimeStatusBoard = 1901,
        /// <summary>
        /// The staff role allows to see the list of working days
        /// </summary>
        [FunctionDescribableEnum(Description = "See working day list")]
        SeeWorkingDayList = 2000,
        /// <summary>
        /// The staff role allows to see premium regulations
        /// </summary>
        [FunctionDescribableEnum(Description = "See premium regulations")]
        SeePremiumRegulation = 2100,
        /// <summary>
        /// The staff role allows to create premium regulations
        /// </summary>
        [FunctionDescribableEnum(Description = "Create premium regulations")]
        CreatePremiumRegulation = 2101,
        /// <summary>
        /// The staff role allows to edit premium regulations
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit PremiumRegulations")]
        EditPremiumRegulation = 2102,
        /// <summary>
        /// The staff role allows to delete premium regulations
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete premium regulations")]
        DeletePremiumRegulation = 2103,
        /// <summary>
        /// The staff role allows to see premium definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "See premium definitions")]
        SeePremiumDefinition = 2104,
        /// <summary>
        /// The staff role allows to create premium definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "Create premium definitions")]
        CreatePremiumDefinition = 2105,
        /// <summary>
        /// The staff role allows to edit premium definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "Edit premium definitions")]
        EditPremiumDefinition = 2106,
        /// <summary>
        /// The staff role allows to delete premium definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "Delete premium definitions")]
        DeletePremiumDefinition = 2107,
        /// <summary>
        /// The staff role allows to deactivate or reactivate premium definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "Deactivate or reactivate premium definitions")]
        DeactivateOrReactivatePremiumDefinition = 2108,
        /// <summary>
        /// The staff role allows to see the information of a working day.
        /// </summary>
        [FunctionDescribableEnum(Description = "See working day information")]
        SeeWorkingDayInfo = 2200,
        /// <summary>
        /// The staff role allows to see the time model calendar
        /// </summary>
        [FunctionDescribableEnum(Description = "See time model calendar")]
        SeeTimeModelCalendar = 2300,
        /// <summary>
        /// DEPRECATED!
        /// The staff role allows to use the last working hours widget.
        /// </summary>
        [FunctionDescribableEnum(Description = "Use last working hours widget (DEPRECATED)")]
        UseLastWorkingHoursWidget = 2400,
        /// <summary>
        /// The staff role allows to use the time account information widget.
        /// </summary>
        [FunctionDescribableEnum(Description = "Use time account information widget")]
        UseTimeAccountInformationWidget = 2401,
        /// <summary>
        /// DEPRECATED!
        /// The staff role allows to use the last total times widget.
        /// </summary>
        [FunctionDescribableEnum(Description = "Use last total times widget (DEPRECATED)")]
        UseLastTotalTimesWidget = 2402,
        /// <summary>
        /// The staff role allows to use the leave info widget.
        /// </summary>
        [FunctionDescribableEnum(Description = "Use leave info widget")]
        UseLeaveInfoWidget = 2403,
        /// <summary>
        /// The staff role allows to see the working day protocol.
        /// </summary>
        [FunctionDescribableEnum(Description = "See working day protocol")]
        SeeWorkingDayProtocol = 2500,
        /// <summary>
        /// The staff role allows to administrate custom staff master data definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "Administrate custom staff master data definitions")]
        AdministrateCustomStaffMasterDataDefinitions = 2600,
        /// <summary>
        /// The staff role allows to see custom staff master data definitions
        /// </summary>
        [FunctionDescribableEnum(Description = "See custom staff master data definitions")]
        SeeCustomStaffMasterDataDefinitions = 2601,
        /// <summary>
        /// The feature role allows to administrate trouble bookings.
        /// </summary>
        [FunctionDescribableEnum(Description = "Adminstrate trouble bookings")]
        AdministrateTroubleBookings = 2700,
        /// <summary>
        /// The feature role allows to see mandatory overtime.
        /// </summary>
        [FunctionDescribableEnum(Description = "See mandatory overtime")]
        SeeMandatoryOvertime = 2800,
        /// <summary>
        /// The feature role allows to administrate mandatory overtime.
        /// </summary>
        [FunctionDescribableEnum(Description = "Adminstrate mandatory overtime")]
        AdministrateMandatoryOvertime = 2801,
        /// <summary>
        /// The feature role allows to the app technically.
        /// </summary>
        /// <remarks>Important: If you remove this, the app is not working anymore!</remarks>
        [FunctionDescribableEnum(Description = "Use apps")]
        [FunctionToolTip(Text = "For technical reasons but important: In case this is removed from the staff role, the staff role holder will not be able to use any app because this permission is needed technically by the server!")]
        UseApps = 2900,
    }
}
