/*
 * Builds the fixed default table configurations for a working-day breaks view, a staff-list print
 * and a time-balance print, and checks or repairs stored table configurations against rules per
 * table type. Each default column is resolved from its key through
 * GetTableInformationDescriptionAsync, awaited one after another in the order the columns are
 * listed. IsTableTypeSortable drives both the default sort status and the validity check. For some
 * table types it answers from fixed lists, for others it defers to module cores held by this
 * class, and for any other type it throws. The two adjust methods load the predefined
 * configuration for the table type and pass both objects to AdjustTableConfiguration, returning
 * its result.
 */
namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
    using IXSALIA.Library.Utils.Common;
    using System.Threading;

    /// <summary>
    /// The core delegate implementation for the module TableConfiguration. 
    /// </summary>
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        #region predefined table configurations

        /// <summary>
        /// Get the default table view configuration for a WorkingDayBreaksList.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWorkingDayBreaksListAsync(CancellationToken cancellationToken = default)
        {
            // The sort column and the first visible column both use the sorting-time key, but each
            // is resolved by its own awaited call. Sortable is read from IsTableTypeSortable
            // instead of being fixed, so changing the WorkingDayBreaksList case there also changes
            // this default. Descending false means ascending order.
            var tableViewConfiguration = new TableViewConfigurationDto
                                             {
                                                Table = TableType.WorkingDayBreaksList,
                                                SortStatus =
                                                    new TableSortStatusDto
                                                        {
                                                            Sortable = IsTableTypeSortable(TableType.WorkingDayBreaksList),
                                                            Descending = false,
                                                            SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Shift31_SORTING_TIME), cancellationToken),
                                                        },
                                                InformationConfiguration =
                                                    new List<TableInformationConfigurationDto>
                                                        {
                                                            new TableInformationConfigurationDto
                                                                {
                                                                    // Positions are set by hand here, so the three
                                                                    // columns show as 0 sorting time, 1 time, 2 long
                                                                    // name, all visible. Keep the numbers unique and
                                                                    // gap-free if a column is added or reordered.
                                                                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Shift31_SORTING_TIME), cancellationToken),
                                                                    Position = 0,
                                                                    Visible = true
                                                                },
                                                            new TableInformationConfigurationDto
                                                                {
                                                                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Shift31_TIME), cancellationToken),
                                                                    Position = 1,
                                                                    Visible = true
                                                                },
                                                            new TableInformationConfigurationDto
                                                                {
                                                                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Shift31_LONG_NAME), cancellationToken),
                                                                    Position = 2,
                                                                    Visible = true
                                                                }
                                                        }                                             
                                            };
            // A new DTO is built on every call, so callers may change the result without touching
            // later defaults.
            return tableViewConfiguration;
        }

        private async Task<TablePrintConfigurationDto> GetDefaultPrintTableConfigurationForStaffListAsync(CancellationToken cancellationToken = default)
        {
            // The print default for the staff list reuses the view default. Its table type, sort
            // status and columns are copied into a new print DTO, since the view DTO is not a
            // print DTO.
            var tableViewConfiguration = await GetDefaultTableViewConfigurationForStaffListAsync(cancellationToken);
            // Only references are assigned here. The print DTO therefore holds the same sort
            // status and column list objects that the view getter returned, and changing one
            // changes what the other sees.
            var tablePrintConfiguration = new TablePrintConfigurationDto
                                              {
                                                  Table = tableViewConfiguration.Table,
                                                  SortStatus = tableViewConfiguration.SortStatus,
                                                  InformationConfiguration = tableViewConfiguration.InformationConfiguration
                                              };
            // The result has no print-only settings of its own; any such values stay at their DTO
            // defaults.
            return tablePrintConfiguration;
        }

        /// <summary>
        /// Builds the time-balance print default column by column. AddInformationConfiguration
        /// appends each resolved description with a visibility flag. The call order is the column
        /// order, including the block of premium columns inserted in the middle.
        /// </summary>
        private async Task<TablePrintConfigurationDto> GetDefaultPrintTableConfigurationForTimeBalanceListListAsync(CancellationToken cancellationToken = default)
        {
            // Starts empty; every AddInformationConfiguration call below appends to this same
            // list, which is finally handed to the DTO.
            IList<TableInformationConfigurationDto> informationConfigurations = new List<TableInformationConfigurationDto>();

            // Kept as a local so each call reads as visible or !visible. Calls passing !visible
            // add columns that are hidden by default but still present, so users can switch them
            // on.
            var visible = true;
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Staff_STAFF_IDENTNO), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Staff_STAFF_NAME), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Staff_STAFF_GROUP_NAME), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Staff_STAFF_GROUP_VALID_FROM), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Wptt_TIMETYPE_NAME), cancellationToken), visible);
            // The short time-type name follows the long name but is hidden, so only one of the two
            // name columns prints by default.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Wptt_TIMETYPE_NAME_SHORT), cancellationToken), !visible);
            // The unformatted time-account columns start here. Their visibility alternates by key:
            // calendar period duration, reference duration and reference target duration are
            // hidden, and the other balances print.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_BALANCE_FROM_PREVIOUS_DAYS), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_CALENDAR_PERIOD_DURATION), cancellationToken), !visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_REFERENCE_DURATION), cancellationToken), !visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_DAILY_TARGET_DURATION), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_DURATION), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_REMAINING_BALANCE), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_REFERENCE_TARGET_DURATION), cancellationToken), !visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_TARGET_BALANCE), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_TRANSFER_VALUE), cancellationToken), visible);
            // Flag and day-balance columns stay visible, while the time-type list and the
            // calendar-period validity interval that follow are hidden.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_PROHIBITION_DRAGGING_LIMIT_REACHED), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Wptt_DAY_BALANCE), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_TIMETYPE_LIST), cancellationToken), !visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_CALENDAR_PERIOD_INTERVAL_VALID), cancellationToken), !visible);

            // Adds one hidden column per premium definition, in the order
            // GetOrderedPremiumDefinitionsAsync returns them. With no definitions none are added.
            // With definitions of Id 5 and 9, two columns share the permit-count key and carry
            // SubKey 5 and 9, placed between the interval-valid column and the overtime-contract
            // column.
            foreach (var premiumDefinition in await this.GetOrderedPremiumDefinitionsAsync(cancellationToken))
            {
                // This description is built directly instead of through
                // GetTableInformationDescriptionAsync, so only its Definition (Key plus SubKey) is
                // set. Any other description field keeps its default value.
                AddInformationConfiguration(
                    informationConfigurations,
                    new TableInformationDescriptionDto
                        {
                            Definition =
                                new TableInformationDefinitionDto
                                    {
                                        Key =
                                            TableInformationKey
                                                .TimeaccountOvertimePermitCountForCalendarPeriod,
                                        SubKey = premiumDefinition.Id
                                    }
                        },
                    !visible);
            }

            // The remaining overtime and worked-hours columns come after the premium block. The
            // last one, adjustment time accounts, is hidden.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_OVERTIME_CONTRACT_TIMEACCOUNTS_AVAILABLE), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Wptt_DURATION), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_HAS_INHERITED_REMAINING_OVERTIME_CONTRACT_TIMEACCOUNTS_AVAILABLE), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Wptt_WORKED_HOURS_ACCUMULATED_CALENDAR_PERIOD), cancellationToken), visible);
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Timeaccount_Unformatted_ADJUSTMENT_TIMEACCOUNTS_AVAILABLE), cancellationToken), !visible);
            
            // Sortable false agrees with IsTableTypeSortable returning false for TimeBalanceList,
            // so validation never inspects this sort status. No sorted column is set, and
            // Descending keeps its default.
            var tablePrintConfigurationDto = new TablePrintConfigurationDto
                                                 {
                                                    Table = TableType.TimeBalanceList,
                                                    SortStatus =
                                                    new TableSortStatusDto
                                                        {
                                                            Sortable = false,
                                                        },                                                    
                                                    InformationConfiguration = informationConfigurations
                                                };
            return tablePrintConfigurationDto;
        }

        #endregion

        /// <summary>
        /// Check if the table configuration is valid.
        /// </summary>
        public bool IsTableConfigurationValid(TableConfigurationDto tableConfigurationDto)
        {
            // A null configuration counts as invalid instead of throwing. The adjust methods below
            // do not share this behaviour, since they pass their argument to
            // CheckUtils.EnsureNotNull.
            if (tableConfigurationDto == null)
            {
                return false;
            }

            // The set of keys allowed for this table type. All key checks below compare only
            // Definition.Key, so SubKey values are never validated here.
            IEnumerable<TableInformationKey> possibleKeys = GetPossibleInformationKeys(tableConfigurationDto.Table);

            // For sortable table types, the configuration must be marked sortable and its sorted
            // column key must be allowed. For non-sortable types the sort status is not read at
            // all. Table types that IsTableTypeSortable does not know make it throw, so such
            // configurations raise NotSupportedException instead of returning false.
            if (IsTableTypeSortable(tableConfigurationDto.Table))
            {
                if (!tableConfigurationDto.SortStatus.Sortable)
                {
                    return false;
                }

                // The sorted column only has to be an allowed key; it does not have to appear
                // among the configured columns.
                if (!possibleKeys.Contains(tableConfigurationDto.SortStatus.SortedTableInformation.Definition.Key))
                {
                    return false;
                }
            }

            // Every configured column must use an allowed key. An empty column list passes this
            // check.
            if (tableConfigurationDto.InformationConfiguration.Any(item => !possibleKeys.Contains(item.InformationDescription.Definition.Key)))
            {
                return false;
            }

            // Without subkeyed columns, a table cannot have more columns than allowed keys: with 3
            // possible keys, 4 columns give false. Duplicates within that count are not rejected,
            // so the columns A, A, B with 3 keys pass. Tables that use subkeyed definitions skip
            // the limit, because one key may then appear once per SubKey, as the premium columns
            // do.
            if (!IsTableTypeReferringToAnyTableInformationDefinitionWithSubKeys(tableConfigurationDto.Table) && tableConfigurationDto.InformationConfiguration.Count > possibleKeys.Count())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Is table type sortable by configuration.
        /// </summary>
        public bool IsTableTypeSortable(TableType tableType)
        {
            // Three outcomes: a fixed false, a fixed true, or deferral to one of four module cores
            // held by this class. Only the listed types are covered.
            switch (tableType)
            {
                // Both types are fixed as not sortable. The time-balance print default above sets
                // Sortable false to match.
                case TableType.ShiftBaseList:
                case TableType.TimeBalanceList:
                    return false;
                // All of these types are always sortable. For them, validation requires a sorted
                // column with an allowed key.
                case TableType.Timeevent:
                case TableType.Wptt:
                case TableType.WorktypeList:
                case TableType.HandlingList:
                case TableType.RemarkList:
                case TableType.Punchclock:
                case TableType.Timematrix:
                case TableType.Timeaccount:
                case TableType.StaffGroupStaffList:
                case TableType.WORKFLOW_DEFINITION_STAFF_GROUP_LIST:
                case TableType.SHIFT_CYCLE_STAFF_GROUP_LIST:
                case TableType.APPRAISAL_PREMIUM_PERIOD_LIST:
                case TableType.Timeclip:
                case TableType.WorkingDayBreaksList:
                case TableType.StaffList:
                case TableType.ShiftList:
                case TableType.ShiftCycleList:
                case TableType.AbsenceList:
                case TableType.UserList:
                case TableType.MinimumLicenseStageTimeclipList:
                case TableType.MaximumLicenseStageTimeclipList:
                case TableType.MinimumLicenseStageTimeclipList_WorkTypeSorted:
                case TableType.MaximumLicenseStageTimeclipList_WorkTypeSorted:
                case TableType.AdaptedShiftTypeList:
                case TableType.AbsenceSubtypeList:
                case TableType.ShiftTypesPerWorkTypeList:
                case TableType.AdaptedShiftBaseList:
                case TableType.AdaptedPlannableClipList:
                case TableType.AdaptedDependentShiftCycleAssignmentList:
                case TableType.AdaptedShiftCycleList:
                case TableType.OccupancyDefinition:
                case TableType.OccupancyDefinitionDependency:
                case TableType.StaffGroupingAssignmentList:
                case TableType.StaffGroupingDefinitionLevelRestrictionList:
                case TableType.StaffGroupingAssignmentLevelRestrictionList:
                case TableType.StaffGroupingDefinitionList:
                case TableType.StaffGroupingLevelList:
                case TableType.StaffGroupingDefinitionAssignmentList:
                case TableType.StaffGroupingLevelAssignmentList:
                case TableType.RequirementGrouping:
                case TableType.PayBatchElement:
                case TableType.PayBatch:
                case TableType.PayCalculationCode:
                case TableType.CodeMappingForExportType:
                case TableType.CodeMappingForImportType:
                case TableType.ExportArchiveDataLifetime:
                case TableType.ImportArchiveDataLifetime:
                case TableType.AccessTokenType:
                case TableType.AccessTokenTypeAuthorization:
                case TableType.NotificationGroup:
                case TableType.NotificationGroupAssignment:
                case TableType.HelpLinkType:
                case TableType.HelpLinkUrlPattern:
                case TableType.HelpLinkValue:
                case TableType.HelpLinkProvider:
                case TableType.TimeaccountOvertimePermitList:
                case TableType.TimeaccountOvertimePermitVersionList:
                case TableType.OvertimeContractDefinitionTimeaccountList:
                case TableType.OvertimeContractDefinitionAccruedVersionTimeaccountList:
                case TableType.OvertimeContractDefinitionDependentVersionTimeaccountList:
                case TableType.GuiLayoutVersionShiftCycleReleasePeriodList:
                case TableType.GuiLayoutVersionList:
                case TableType.CalendarPeriodList:
                case TableType.ReferencePeriodList:
                case TableType.WorkflowDistributionStateList:
                case TableType.AdaptedWorkflowDistributionStateList:
                case TableType.WorkflowTransitionList:
                case TableType.WorkflowStepList:
                case TableType.AdaptedDependentWorkflowTransitionList:
                case TableType.AdaptedDependentWorkflowDistributionStateList:
                    return true;            
                // These distribution views are answered by the core stored in
                // TableConfigurationCoreForStaffGroupingDistributionModuleBase, so their
                // sortability is set in that module.
                case TableType.TimeBalanceDistributionView:
                case TableType.StaffDistributionView:
                case TableType.StaffGroupingDistributionView:
                case TableType.StaffGroupDistributionView:
                case TableType.StaffGroupingDefinitionDistributionView:
                case TableType.TimeaccountDistributionView:
                    return this.TableConfigurationCoreForStaffGroupingDistributionModuleBase.IsTableTypeSortable(tableType);
                // Payroll export views defer to the core in
                // TableConfigurationCoreForPayrollSystemExportDistributionModuleBase.
                case TableType.PayrollSystemExportDistributionView:
                case TableType.PayrollSystemExportDistributionIndividualInformationView:
                case TableType.PayrollSystemExportDistributionTimeBalanceView:
                    return this.TableConfigurationCoreForPayrollSystemExportDistributionModuleBase.IsTableTypeSortable(tableType);
                // Workflow list and reference types defer to the core in
                // TableConfigurationCoreForWorkflowDistributionModuleBase.
                case TableType.WorkflowListAppraisalStates:
                case TableType.WorkflowListWorkflowDependedAppraisalStates:
                case TableType.WorkflowReferenceReferenced:
                case TableType.WorkflowTypePredecessorSuccessorList:
                    return this.TableConfigurationCoreForWorkflowDistributionModuleBase.IsTableTypeSortable(tableType);
                // Shift distribution views, shift categories and shiftwork attributes defer to the
                // core in TableConfigurationCoreForShiftDistributionModuleBase.
                case TableType.ShiftDistributionView:
                case TableType.ShiftCycleDistributionView:
                case TableType.ShiftCycleStepDistributionView:
                case TableType.ShiftCycleStepPartsDistributionView:
                case TableType.ShiftTypeDistributionView:
                case TableType.ShiftValidityDurationsDistributionView:
                case TableType.ShiftSpecialDayDependenciesDistributionView:
                case TableType.ShiftWorkTimeDistributionView:
                case TableType.ShiftWorkTimeDetailsDistributionView:
                case TableType.ShiftCategoryList:
                case TableType.ShiftworkAttributeList:
                    return this.TableConfigurationCoreForShiftDistributionModuleBase.IsTableTypeSortable(tableType);
                // Any TableType not listed above throws. A new table type must be added to one of
                // these groups, or both the defaults and IsTableConfigurationValid will throw for
                // it.
                default:
                    throw new System.NotSupportedException($"not implemented for {tableType}");
            }
        }

        /// <summary>
        /// Checks whether the table view configuration is a valid one which could be created for the specific table type and adjusts it in case it is not.
        /// </summary>
        public async Task<bool> AdjustTableViewConfigurationAsync(TableViewConfigurationDto tableViewConfigurationToAdjust, CancellationToken cancellationToken = default)
        {
            // The argument goes through CheckUtils.EnsureNotNull before its Table is read, unlike
            // IsTableConfigurationValid, which returns false for null.
            CheckUtils.EnsureNotNull(tableViewConfigurationToAdjust);
            // The predefined view configuration for the same table type serves as the reference.
            // The given DTO and the reference are handed to AdjustTableConfiguration, and its bool
            // is returned unchanged.
            var validTableViewConfiguration = await GetPredefinedTableViewConfigurationAsync(tableViewConfigurationToAdjust.Table, cancellationToken);
            return AdjustTableConfiguration(tableViewConfigurationToAdjust, validTableViewConfiguration);
        }

        // Checks whether the print table configuration is a valid one which could be created for the specific table type and adjusts it in case it is not.
        private async Task<bool> EnsureTablePrintConfigurationValidityAsync(TablePrintConfigurationDto tablePrintConfigurationToCheck, CancellationToken cancellationToken = default)
        {
            // Same null handling as the view variant; the argument goes through
            // CheckUtils.EnsureNotNull before its Table is read.
            CheckUtils.EnsureNotNull(tablePrintConfigurationToCheck);
            
            // Uses the predefined print configuration instead of the view one, because print
            // defaults can differ from view defaults. The time-balance print default, for example,
            // is built here independently of any view configuration.
            var validTablePrintConfiguration = await GetPredefinedTablePrintConfigurationAsync(tablePrintConfigurationToCheck.Table, cancellationToken);
            return AdjustTableConfiguration(tablePrintConfigurationToCheck, validTablePrintConfiguration);
        }
    }
}
