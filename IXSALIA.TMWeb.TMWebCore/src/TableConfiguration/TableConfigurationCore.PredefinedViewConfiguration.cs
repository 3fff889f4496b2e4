/*
 * Supplies the default column layout and sort order for each kind of table when a predefined view
 * is asked for. GetPredefinedTableViewConfigurationAsync switches on the table type. It either
 * calls a builder method of this partial class or, for tables that belong to a distribution
 * module, forwards the type to that module's core base, which answers for its whole group. The
 * dashboard yields null, and any type without a case raises
 * TableConfigurationTableTypeIsNotSupportedException. The builder for variable time account
 * corrections fills a TableViewConfigurationDto with a sort status and an ordered list of column
 * configurations. It resolves each column description through GetTableInformationDescriptionAsync
 * one await at a time, passing on the caller's cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebModel.Staff;
using System.Threading;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        #region Functions

        #region from TableConfigurationCoreDataAccessor

        /// <summary>
        /// Callers must handle a null result, because the Dashboard case returns null without
        /// building anything. They must also expect an exception for table types with no case. The
        /// token is passed unchanged to whichever builder or module base handles the type.
        /// </summary>
        public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            // Each case awaits exactly one builder and returns its result directly. A TableType
            // value with no case here falls to the default branch and throws, so every new table
            // type needs a line in this switch.
            switch (tableType)
            {
                case TableType.StaffList:
                    return await GetDefaultTableViewConfigurationForStaffListAsync(cancellationToken);

                case TableType.ChooseOfStaff:
                    return await GetDefaultTableViewConfigurationForChooseOfStaffAsync(cancellationToken);

                case TableType.UserList:
                    return await GetDefaultTableViewConfigurationForUserListAsync(cancellationToken);

                case TableType.Dashboard:
                    // Nothing is built for the dashboard, and null is returned as a normal result
                    // rather than an error; no description lookup runs on this path.
                    return null;

                case TableType.WeeklyWorkScheduleList:
                    return await GetDefaultTableViewConfigurationForWeeklyWorkScheduleListAsync(cancellationToken);

                case TableType.DailyWorkScheduleList:
                    return await GetDefaultTableViewConfigurationForDailyWorkScheduleListAsync(cancellationToken);

                case TableType.DailyWorkScheduleTemplateList:
                    return await GetDefaultTableViewConfigurationForDailyWorkScheduleTemplateListAsync(cancellationToken);

                case TableType.FixedBreakList:
                    return await GetDefaultTableViewConfigurationForFixedBreaksListAsync(cancellationToken);

                case TableType.FlexibleBreakList:
                    return await GetDefaultTableViewConfigurationForFlexibleBreaksListAsync(cancellationToken);

                case TableType.WorkingTimeDependentBreaksList:
                    return await GetDefaultTableViewConfigurationForWorkingTimeDependingBreaksListAsync(cancellationToken);

                case TableType.WorkingDayBreaksList:
                    return await GetDefaultTableViewConfigurationForWorkingDayBreaksListAsync(cancellationToken);

                case TableType.DistributionModulesList:
                    return await GetDefaultTableViewConfigurationForDistributionModulesListAsync(cancellationToken);

                case TableType.ContractList:
                    return await GetDefaultTableViewConfigurationForContractListAsync(cancellationToken);

                case TableType.BookingList:
                    return await GetDefaultTableViewConfigurationForBookingListAsync(cancellationToken);

                case TableType.BookingPairList:
                    return await GetDefaultTableViewConfigurationForBookingPairListAsync(cancellationToken);

                case TableType.PairTimeBookingList:
                    // The pair time booking table takes its defaults from the builder named for
                    // booking completion, so changing that builder's output changes this table's
                    // default view.
                    return await GetDefaultTableViewConfigurationForBookingCompletionListAsync(cancellationToken);

                case TableType.ChangeHistoryOfBookings:
                    return await GetDefaultTableViewConfigurationForChangeHistoryOfBookingsAsync(cancellationToken);

                case TableType.ChangeHistoryOfAbsenceCauses:
                    return await GetDefaultTableViewConfigurationForChangeHistoryOfAbsenceCausesAsync(cancellationToken);

                case TableType.ChangeHistoryOfStaffAbsences:
                    return await GetDefaultTableViewConfigurationForChangeHistoryOfStaffAbsencesAsync(cancellationToken);

                case TableType.AbsenceCauseList:
                    return await GetDefaultTableViewConfigurationForAbsenceCauseListAsync(cancellationToken);

                case TableType.AbsenceList:
                    return await GetDefaultTableViewConfigurationForAbsenceListAsync(cancellationToken);

                case TableType.HolidayDefinitionList:
                    return await GetDefaultTableViewConfigurationForHolidayDefinitionsListAsync(cancellationToken);

                case TableType.HolidayDateList:
                    return await GetDefaultTableViewConfigurationForHolidayListAsync(cancellationToken);

                case TableType.VariableTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForVariableTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.FixedTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForFixedTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.HolidayTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForHolidayTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.AutoVariableTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForAutoVariableTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.AutoFixedTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForAutoFixedTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.AutoIncludedOvertimeTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForAutoIncludedOvertimeTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.PremiumTimeAccountCorrectionList:
                    return await GetDefaultTableViewConfigurationForPremiumTimeAccountCorrectionListAsync(cancellationToken);

                case TableType.UserDocumentsList:
                    return await GetDefaultTableViewConfigurationForUserDocumentsListAsync(cancellationToken);

                case TableType.LeaveEntitlementDefinitionList:
                    return await GetDefaultTableViewConfigurationForLeaveEntitlementDefinitionListAsync(cancellationToken);

                case TableType.LeaveInfoList:
                    return await GetDefaultTableViewConfigurationForLeaveInfoListAsync(cancellationToken);

                case TableType.TimeAccountListList:
                    return await GetDefaultTableViewConfigurationForTimeAccountListListAsync(cancellationToken);

                case TableType.TimeBalanceList:
                    return await GetDefaultTableViewConfigurationForTimeBalanceListListAsync(cancellationToken);

                case TableType.AssignedUsersOfRoleList:
                    return await GetDefaultTableViewConfigurationForAssignedUsersOfRoleListAsync(cancellationToken);

                case TableType.PremiumRegulationList:
                    return await GetDefaultTableViewConfigurationForPremiumRegulationListAsync(cancellationToken);

                case TableType.PremiumDefinitionList:
                    return await GetDefaultTableViewConfigurationForPremiumDefinitionListAsync(cancellationToken);

                case TableType.SelectPremiumDefinitionList:
                    return await GetDefaultTableViewConfigurationForSelectPremiumDefinitionListAsync(cancellationToken);

                case TableType.ErrorHistoryList:
                    return await GetDefaultTableViewConfigurationForErrorHistoryListAsync(cancellationToken);

                case TableType.RoleList:
                    return await GetDefaultTableViewConfigurationForRoleListAsync(cancellationToken);

                case TableType.DeactivatedStaffList:
                    return await GetDefaultTableViewConfigurationForDeactivatedStaffListAsync(cancellationToken);

                case TableType.Plus6TroubleBookingsList:
                    return await GetDefaultTableViewConfigurationForPlus6TroubleBookingsListAsync(cancellationToken);

                case TableType.Plus7TroubleBookingsList:
                    return await GetDefaultTableViewConfigurationForPlus7TroubleBookingsListAsync(cancellationToken);

                case TableType.TimeAccountOverviewList:
                    return await GetDefaultTableViewConfigurationForTimeAccountOverviewListAsync(cancellationToken);

                case TableType.ContractAssignmentInfoList:
                    return await GetDefaultTableViewConfigurationForContractAssignmentInfoListAsync(cancellationToken);

                case TableType.ContractsUsingWeeklyWorkScheduleList:
                    return await GetDefaultTableViewConfigurationForContractsUsingWeeklyWorkScheduleListAsync(cancellationToken);

                case TableType.StaffAssignedToWeeklyWorkScheduleList:
                    return await GetDefaultTableViewConfigurationForStaffAssignedToWeeklyWorkScheduleListAsync(cancellationToken);

                case TableType.StaffMandatoryOvertimeList:
                    return await GetDefaultTableViewConfigurationForStaffMandatoryOvertimeListAsync(cancellationToken);

                case TableType.IrregularityReportStaffVisibilityList:
                    return await GetDefaultTableViewConfigurationForIrregularityReportStaffVisibilityListAsync(cancellationToken);
                    
                /* table types with distribution module core assignment */

                // Boss DistributionModule Core tables
                case TableType.WorkingDayProtocolList:
                    // From here on the cases are grouped by distribution module. The original
                    // tableType is passed through so that the module base can pick the table
                    // itself, and stacked case labels make every type listed above a return share
                    // that module's handler.
                    return await TableConfigurationCoreForBossDistributionModuleBase.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

                // Evaluation DistributionModule Core tables
                case TableType.CreditedTimeOverviewList:
                case TableType.TimeAccountTrendList:
                case TableType.WorkingDayListList:
                    // Three evaluation tables fall through to one call, and the evaluation base
                    // tells them apart only by the tableType argument it receives.
                    return await TableConfigurationCoreForEvaluationDistributionModuleBase.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

                // Payroll System Export DistributionModule Core tables
                case TableType.DayWageTypeList:
                case TableType.TimeSpanWageTypeList:
                case TableType.AssignedDayWageTypesOfExportDefinitionList:    
                case TableType.ExportDefinitionList: 
                case TableType.AssignedTimeSpanWageTypesOfExportDefinitionList:
                case TableType.StaffWithDeviantStaffNumbersForDalugList:
                case TableType.StaffWithDeviantStaffNumbersForLodasList:
                case TableType.StaffWithDeviantStaffNumbersForLexwareList:
                case TableType.SelectableExportDefinitionList:
                    // Nine payroll export tables share this handler, including the three lists of
                    // staff with deviant staff numbers. Once a type reaches this call, whatever
                    // the base does with it is the outcome, since this switch has already matched
                    // it.
                    return await TableConfigurationCoreForPayrollSystemExportDistributionModuleBase.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

                // Workflow DistributionModule Core tables
                case TableType.WorkflowOverviewList:
                case TableType.CustomAbsenceWorkflowTypeList:
                case TableType.WorkflowsOfCurrentUserList:
                case TableType.WorkflowTasksList:
                    // Four workflow tables, including the current user's workflows and the task
                    // list, are resolved by the workflow module base.
                    return await TableConfigurationCoreForWorkflowDistributionModuleBase.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

                // Staff Grouping DistributionModule Core tables
                case TableType.StaffGroupList:
                case TableType.StaffGroupTypeWithoutHierarchyList:
                case TableType.StaffGroupTypeWithHierarchyList:
                case TableType.StaffGroupTypeHierarchyList:
                case TableType.GroupAbsenceList:
                case TableType.ChangeHistoryOfGroupAbsences:
                case TableType.GroupMandatoryOvertimeList:
                case TableType.StaffGroupSelectionList:
                    // Eight staff grouping tables route here, including group absences and their
                    // change history. This is a separate path from the staff absence builders
                    // above, even though the names are alike.
                    return await TableConfigurationCoreForStaffGroupingDistributionModuleBase.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

                // Shift Definition DistributionModule Core tables
                case TableType.ShiftSchedulesList:
                case TableType.DailyWorkSchedulesOfShiftScheduleList:
                case TableType.DailyShiftSchedulesOfShiftScheduleList:
                case TableType.SelectDailyShiftSchedulesOfShiftScheduleList:
                case TableType.DailyShiftSchedulesForShiftScheduleVisualizationList:
                case TableType.DailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationList:
                case TableType.ContractsAssignedToShiftScheduleList:
                case TableType.StaffAssignedToShiftScheduleViaContractList:
                case TableType.ShiftGroupsOfShiftScheduleList:
                case TableType.ShiftSequenceDefinitionsOfShiftScheduleList:
                case TableType.SelectShiftGroupsForShiftGroupAssignmentsList:
                    // Eleven shift definition tables, covering schedules, their daily shift
                    // schedules, visualizations, assignments and shift groups, go to the shift
                    // module base.
                    return await TableConfigurationCoreForShiftDistributionModuleBase.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

                default:
                    // Reached for any TableType value not listed above, including integers cast to
                    // the enum that match no member. The exception is created without arguments,
                    // so it does not carry the table type that failed.
                    throw new TableConfigurationTableTypeIsNotSupportedException();
            }
        }

        #endregion

        #region EvaluationDistributionModule

        #region Table: VariableTimeAccountCorrection

        /// <summary>
        /// Builds the default view of the variable time account correction table. The view sorts
        /// descending on the correction time period and has five columns, all visible, at positions
        /// 0 to 4. In order, the columns are indicator, entry date, correction time period,
        /// correction delta value and realization delta value.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForVariableTimeAccountCorrectionListAsync(CancellationToken cancellationToken = default)
        {
            // The table type is held in a local so that the same value feeds both the Table
            // property and the sortability check, keeping the two in step.
            var tableType = TableType.VariableTimeAccountCorrectionList;

            // Create the object to return
            TableViewConfigurationDto tableviewConfigurationDtoToReturn = new TableViewConfigurationDto();
            tableviewConfigurationDtoToReturn.Table = tableType;

            // Set the sort status (sortable and descending)
            TableSortStatusDto SortStatusToSet = new TableSortStatusDto();
            // Whether users may sort this table comes from IsTableTypeSortable rather than being
            // fixed here. The direction and sort column below are set whatever that call answers.
            SortStatusToSet.Sortable = IsTableTypeSortable(tableType);
            // With Descending set, the default view lists the largest values of the sort column
            // first.
            SortStatusToSet.Descending = true;

            // The sort uses the same information key as the column placed at position 2, so the
            // default sort falls on a column that is part of the view. Keep this key in step with
            // that column if either one changes.
            SortStatusToSet.SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrections_CorrectionTimePeriod), cancellationToken);

            tableviewConfigurationDtoToReturn.SortStatus = SortStatusToSet;

            // Set the table information configurations (table column values)
            var TableInformationConfigurationDtoList = new List<TableInformationConfigurationDto>();

            // Each description is awaited inside its object initializer, so every lookup starts
            // only after the previous one has finished. An exception or cancellation in any of
            // them abandons the whole configuration.
            TableInformationConfigurationDtoList.Add(new TableInformationConfigurationDto()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrections_Indicator), cancellationToken),
                Position = 0,
                Visible = true
            });

            // Position values are written by hand and match the order of the Add calls. Inserting
            // a column means renumbering every later entry so that positions keep matching list
            // order.
            TableInformationConfigurationDtoList.Add(new TableInformationConfigurationDto()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrections_EntryDate), cancellationToken),
                Position = 1,
                Visible = true
            });


            // This column at position 2 is the one the sort status above points to, giving a
            // visible, descending default sort.
            TableInformationConfigurationDtoList.Add(new TableInformationConfigurationDto()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrections_CorrectionTimePeriod), cancellationToken),
                Position = 2,
                Visible = true
            });

            // The correction delta at position 3 is placed directly before the realization delta
            // at position 4, and both are shown by default.
            TableInformationConfigurationDtoList.Add(new TableInformationConfigurationDto()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrections_CorrectionTimeDeltaValue), cancellationToken),
                Position = 3,
                Visible = true
            });

            // The realization delta is the last column, and its position 4 is one below the
            // five-entry count of the list.
            TableInformationConfigurationDtoList.Add(new TableInformationConfigurationDto()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrections_RealizationTimeDeltaValue), cancellationToken),
                Position = 4,
                Visible = true
            });

            // The list is attached only after all five entries are built, so a failed lookup never
            // leaves a partly filled column list on the object.
            tableviewConfigurationDtoToReturn.InformationConfiguration = TableInformationConfigurationDtoList;

            // A new DTO and a new list are created on every call, so a caller that changes the
            // result does not affect later calls to this builder.
            return tableviewConfigurationDtoToReturn;
        }

        #endregion

        #endregion

        #endregion
    }
}
