/*
 * Wraps a single user right type and derives its category on every read from a fixed mapping. The
 * static GetCategoryOfUserRightType groups right types into categories such as staff management,
 * time booking, user management, absence, workflows and shift work, and it can be called without
 * an instance. Any type not matched by a named category falls into the miscellaneous category,
 * together with the cases listed explicitly before the default.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.UserRight {
    public class UserRightDto {
        public UserRightDto() { }

        public UserRightType Type { get; set; }

        /// <summary>
        /// Computed rather than stored, so changing Type changes Category at once and the two
        /// cannot drift apart.
        /// </summary>
        public UserRightCategory Category => GetCategoryOfUserRightType(Type);

        /// <summary>
        /// A pure mapping with no side effects that throws for no input; every value yields exactly
        /// one category.
        /// </summary>
        public static UserRightCategory GetCategoryOfUserRightType(UserRightType userRightType) {
            switch (userRightType) {
                // Rights to see staff in detail, administrate existing staff or create staff map
                // to staff management.
                case UserRightType.SeeStaffDetailed:
                case UserRightType.AdministrateExistingStaff:
                case UserRightType.CreateStaff:
                    return UserRightCategory.StaffManagement;
                // Booking rights, including completing bookings and handling trouble bookings,
                // form the time booking category.
                case UserRightType.DoTimebooking:
                case UserRightType.AdministrateTimeBooking:
                case UserRightType.SeeTimeBookings:
                case UserRightType.CompleteTimeBookings:
                case UserRightType.AdministrateTroubleBookings:
                    return UserRightCategory.TimeBooking;
                // Rights over users and roles, including assigning special roles and seeing roles
                // and rights, map to user management.
                case UserRightType.AdministrateUser:
                case UserRightType.SeeUserDetailed:
                case UserRightType.AssignSpecialRole:
                case UserRightType.AdministrateRole:
                case UserRightType.SeeRolesAndRights:
                    return UserRightCategory.UserManagement;
                // Both distribution module rights share one category.
                case UserRightType.SeeDistributionModule:
                case UserRightType.AdministrateDistributionModule:
                    return UserRightCategory.DistributionModule;
                // Showing one's own time balances is grouped with seeing balances and
                // administrating time accounts.
                case UserRightType.SeeTimeBalances:
                case UserRightType.OwnTimeBalancesShow:
                case UserRightType.AdministrateTimeAccount:
                    return UserRightCategory.TimeBalances;
                // Rights over staff groups, types and hierarchies, plus administrating staff
                // groups alone, map to the staff group category.
                case UserRightType.SeeStaffGroupsAndTypesAndHierarchies:
                case UserRightType.AdministrateStaffGroupsAndTypesAndHierarchies:
                case UserRightType.AdministrateStaffGroups:
                    return UserRightCategory.StaffGroup;
                // Working time rule rights and daily work schedule template rights map together.
                case UserRightType.AdministrateWorkingTimeRules:
                case UserRightType.AdministrateDailyWorkScheduleTemplate:
                    return UserRightCategory.WorkingTimeRules;
                // Absence causes, entries, evaluations, overviews and leave entitlement and leave
                // information rights all map to the absence category.
                case UserRightType.AdministrateAbsenceCauses:
                case UserRightType.SeeAbsenceEntries:
                case UserRightType.AdministrateAbsenceEntries:
                case UserRightType.SeeAbsenceEvaluation:
                case UserRightType.SeeAbsenceOverviews:
                case UserRightType.SeeLeaveEntitlementDefinitions:
                case UserRightType.AdministrateLeaveEntitlementDefinitions:
                case UserRightType.SeeLeaveInformation:
                    return UserRightCategory.Absence;
                // The working day protocol right is the only member of the evaluation category;
                // the working day list and working status rights go to miscellaneous instead.
                case UserRightType.SeeWorkingDayProtocol:
                    return UserRightCategory.Evaluation;
                // Seeing, changing and performing the payroll system export map to payroll export.
                case UserRightType.SeePayrollSystemExportSettings:
                case UserRightType.AdministratePayrollSystemExportSettings:
                case UserRightType.PerformPayrollSystemExport:
                    return UserRightCategory.PayrollExport;
                // Time booking, absence and custom absence workflow rights at every stage, plus
                // the workflow overview, own tasks, users with tasks and deleting custom workflow
                // types, map to workflows.
                case UserRightType.InitiateTimeBookingWorkflow:
                case UserRightType.UseWorkflowOverview:
                case UserRightType.CompleteTimeBookingWorkflows:
                case UserRightType.SeeOwnWorkflowTasks:
                case UserRightType.ExamineTimeBookingWorkflows:
                case UserRightType.ApproveTimeBookingWorkflows:
                case UserRightType.PreexamineTimeBookingWorkflows:
                case UserRightType.InitiateAbsenceWorkflow:
                case UserRightType.CompleteAbsenceWorkflows:
                case UserRightType.ExamineAbsenceWorkflows:
                case UserRightType.ApproveAbsenceWorkflows:
                case UserRightType.PreexamineAbsenceWorkflows:
                case UserRightType.SeeUsersWithAvailableTaskOfSpecificWorkflow:
                case UserRightType.DeleteCustomWorkflowTypes:
                case UserRightType.InitiateCustomAbsenceWorkflow:
                case UserRightType.CompleteCustomAbsenceWorkflows:
                case UserRightType.ExamineCustomAbsenceWorkflows:
                case UserRightType.ApproveCustomAbsenceWorkflows:
                case UserRightType.PreexamineCustomAbsenceWorkflows:
                    return UserRightCategory.Workflows;
                // Shift allocation rights and both shift schedule visualization rights map to
                // shift work.
                case UserRightType.SeeShiftAllocation:
                case UserRightType.EditShiftAllocation:
                case UserRightType.SeeShiftScheduleVisualization:
                case UserRightType.SeeShiftScheduleWithStaffAssignmentVisualization:
                    return UserRightCategory.ShiftWork;
                // These cases share the default branch, so they and any value not listed above
                // return the miscellaneous category.
                case UserRightType.SeeTableau:
                case UserRightType.ChangeHistory:
                case UserRightType.AdministrateHolidayDefinitions:
                case UserRightType.SeeHolidays:
                case UserRightType.ChangeTechnicalProgramParameter:
                case UserRightType.SeeTechnicalProgramParameter:
                case UserRightType.ChangeBusinessProgramParameter:
                case UserRightType.SeeBusinessProgramParameter:
                case UserRightType.PerformConfigurationAnalysis:
                case UserRightType.AdministrateAllUserDocuments:
                case UserRightType.PerformDataImport:
                case UserRightType.PerformIrregularityReport:
                case UserRightType.PerformTestDataGeneration:
                case UserRightType.ChangeDefaultTableDescriptions:
                case UserRightType.SeeWorkingStatus:
                case UserRightType.SeeWorkingDayList:
                case UserRightType.UseWidgetForStaffInformation:
                case UserRightType.AdministrateCustomStaffMasterDataDefinitions:
                case UserRightType.AdministrateMandatoryOvertime:
                case UserRightType.ExportStaffData:
                case UserRightType.PerformEvaluationExport:
                default:
                    return UserRightCategory.Misc;
            }
        }
    }
}
