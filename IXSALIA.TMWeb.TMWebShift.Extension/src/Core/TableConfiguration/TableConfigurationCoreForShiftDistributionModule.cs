/*
 * Builds the default column layouts for eleven shift-distribution tables and lists the column keys
 * each of them offers. It also supplies extra columns and keys for two contract tables.
 * GetPredefinedTableViewConfigurationAsync dispatches a table type to one private builder. That
 * builder fills a TableViewConfigurationDto with the table type, a sort status and an ordered
 * column list, and it fetches every column description from the injected data accessor one call at
 * a time. Every builder asks IsTableTypeSortable for its sort flag. Every public switch sends
 * unknown table types to the shared helper, which raises
 * TableConfigurationTableTypeIsNotSupportedException. The accessor, set once in the constructor,
 * is the only shared state, and the members need no particular call order.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core.TableConfiguration
{
    /// <summary>
    /// Keeps no mutable state beyond the accessor reference, so repeated calls with the same table
    /// type build equal layouts from fresh accessor results. Three members use the accessor: the
    /// predefined-layout method through its builders, and the extension-column method directly. The
    /// key lists and the sortable check are pure switches with no awaits.
    /// </summary>
    public class TableConfigurationCoreForShiftDistributionModule : ITableConfigurationCoreForShiftDistributionModuleBase
    {
        /// <summary>
        /// Source of every column description this class returns. Each builder calls
        /// GetTableInformationDescriptionAsync once for the sort column and once for each column.
        /// The field is read-only after construction, so concurrent callers share the same accessor
        /// instance.
        /// </summary>
        private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;

        /// <summary>
        /// Receives the accessor from the caller and does not check it for null. With a null
        /// argument, GetPossibleInformationKeys, GetExtensionForPossibleInformationKeys and
        /// IsTableTypeSortable still work, because they never touch the field. The two async
        /// members fail on their first accessor call, and the failure surfaces when their task is
        /// awaited.
        /// </summary>
        public TableConfigurationCoreForShiftDistributionModule(
            ITableConfigurationDataAccessor tableConfigurationDataAccessor)
        {
            // Plain assignment; the instance does no other setup, so the object is usable as soon
            // as the constructor returns.
            this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
        }

        /// <summary>
        /// Builds a new configuration on every call, with nothing cached between calls. Each call
        /// makes one accessor round trip for the sort column plus one per column: 4 for
        /// ShiftSchedulesList, 13 for each of the four daily-shift-schedule tables, and 8 for the
        /// staff list. The cancellation token reaches every one of those accessor calls.
        /// </summary>
        public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(
            TableType tableType,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Accepts eleven table types, the same set that IsTableTypeSortable and
            // GetPossibleInformationKeys accept. A new table type needs a case here, a builder, a
            // case in IsTableTypeSortable and a case in GetPossibleInformationKeys. Without the
            // IsTableTypeSortable case, the new builder throws on its first line of work.
            switch (tableType)
            {
                // Goes to the only builder that sorts descending; all ten other cases lead to
                // ascending sorts.
                case TableType.ShiftSchedulesList:
                    return await this.GetDefaultTableViewConfigurationForShiftSchedulesListAsync(cancellationToken);
                // Goes to the five-column week-hour layout, in which two columns start hidden.
                case TableType.DailyWorkSchedulesOfShiftScheduleList:
                    return await this.GetDefaultTableViewConfigurationForDailyWorkSchedulesOfShiftScheduleListAsync(
                        cancellationToken);
                // This case and the next three go to four builders with identical sort keys,
                // column keys, positions and visibility. The results differ only in the Table
                // value, so a change to one of these layouts usually has to be repeated in all
                // four.
                case TableType.DailyShiftSchedulesOfShiftScheduleList:
                    return await this.GetDefaultTableViewConfigurationForDailyShiftSchedulesOfShiftScheduleListAsync(
                        cancellationToken);
                // Same twelve-column layout as the case above; only the Table value in the result
                // differs.
                case TableType.SelectDailyShiftSchedulesOfShiftScheduleList:
                    return await this.GetDefaultTableViewConfigurationForSelectDailyShiftSchedulesOfShiftScheduleListAsync(
                        cancellationToken);
                // Same twelve-column layout again; GetPossibleInformationKeys offers one more key
                // for this type than for its three siblings.
                case TableType.DailyShiftSchedulesForShiftScheduleVisualizationList:
                    return await this
                        .GetDefaultTableViewConfigurationForDailyShiftSchedulesForShiftScheduleVisualizationListAsync(
                            cancellationToken);
                // Fourth of the identical daily-shift-schedule layouts, with a different Table
                // value.
                case TableType.DailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationList:
                    return await this
                        .GetDefaultTableViewConfigurationForDailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationListAsync(
                            cancellationToken);
                // Goes to the four-column sequence-definition layout, in which every column is
                // visible.
                case TableType.ShiftSequenceDefinitionsOfShiftScheduleList:
                    return await this
                        .GetDefaultTableViewConfigurationForShiftSequenceDefinitionsOfShiftScheduleListAsync(
                            cancellationToken);
                // Goes to the six-column shift-group layout, in which every column is visible.
                case TableType.ShiftGroupsOfShiftScheduleList:
                    return await this.GetDefaultTableViewConfigurationForShiftGroupsOfShiftScheduleListAsync(
                        cancellationToken);
                // Goes to the three-column shift-group selection layout, whose last column starts
                // hidden.
                case TableType.SelectShiftGroupsForShiftGroupAssignmentsList:
                    return await this.GetDefaultTableViewConfigurationForSelectShiftGroupsForShiftGroupAssignmentsListAsync(
                        cancellationToken);
                // Goes to the three-column contract layout, whose validity period starts hidden.
                case TableType.ContractsAssignedToShiftScheduleList:
                    return await this.GetDefaultTableViewConfigurationForContractsAssignedToShiftScheduleListAsync(
                        cancellationToken);
                // Goes to the seven-column staff layout, the largest layout outside the
                // daily-shift-schedule group.
                case TableType.StaffAssignedToShiftScheduleViaContractList:
                    return await this
                        .GetDefaultTableViewConfigurationForStaffAssignedToShiftScheduleViaContractListAsync(
                            cancellationToken);
                // Every other value, including ContractList and ContractAssignmentInfoList (which
                // only the extension members handle), ends here. The helper raises the exception
                // itself, so the returned task faults with
                // TableConfigurationTableTypeIsNotSupportedException and no accessor call is made.
                default: throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// Produces three visible columns at positions 0 to 2, sorted by ShiftScheduleName. It
        /// makes four accessor calls in strict order: the sort column first, then columns 0, 1 and
        /// 2.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForShiftSchedulesListAsync(
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // Kept in a local so that the Table value and the sortable lookup use the same type.
            // The pattern repeats in every builder.
            var tableType = TableType.ShiftSchedulesList;
            // Descending is true here and false in every other builder. Each await inside the
            // initializer finishes before the next expression runs, so the calls never overlap. If
            // the accessor call fails, the exception leaves the method and no partial
            // configuration is returned.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = true,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftScheduleName),
                            cancellationToken)
                }
            };
            // Assigned only after SortStatus is complete, so the sort lookup is always the first
            // accessor call. Position values follow list order, 0, 1, 2, so list order and
            // Position agree.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // The ShiftScheduleName description is fetched a second time here instead of
                    // being taken from SortStatus. The sort column and column 0 therefore come
                    // from separate calls, and a key change must be made in both places to keep
                    // them the same column.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftScheduleName),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftScheduleInformation_TableField01_Identifier),
                            cancellationToken),
                    Position = 1, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftScheduleInformation_TableField02_Scheduling),
                            cancellationToken),
                    Position = 2, Visible = true
                }
            };
            // The result here has Table = ShiftSchedulesList, a descending sort on the schedule
            // name, and three visible columns.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Five columns at positions 0 to 4, sorted ascending by WeekHour_Start, which is also
        /// column 0. Three columns show by default, at positions 0, 1 and 3. End at position 2 and
        /// Duration_Net at position 4 are included with Visible = false. This builder makes six
        /// accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForDailyWorkSchedulesOfShiftScheduleListAsync(
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // This type is passed to IsTableTypeSortable below, and that call throws if the type
            // is ever removed from its case list.
            var tableType = TableType.DailyWorkSchedulesOfShiftScheduleList;
            // The sort key matches the key of column 0, so the default sort column is the first
            // column shown.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start),
                            cancellationToken)
                }
            };
            // Five entries, each awaited in turn. A failure on, say, the fourth entry discards the
            // three descriptions already fetched.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Same key as the sort column, fetched again by a separate call.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey),
                            cancellationToken),
                    Position = 1, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End),
                            cancellationToken),
                    Position = 2, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .CalendarInformation_202_NameSet_WeekHour_Duration),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net),
                            cancellationToken),
                    Position = 4, Visible = false
                }
            };
            // Result: Table = DailyWorkSchedulesOfShiftScheduleList, an ascending week-hour-start
            // sort, five columns and three of them visible.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Twelve columns at positions 0 to 11. All are visible except ShiftName at 1,
        /// End_CalendarDayKey at 7 and End at 8, so nine show by default. The sort is ascending on
        /// CalendarInformation_204_5_Name, which is column 0. This builder makes thirteen accessor
        /// calls, one after another.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForDailyShiftSchedulesOfShiftScheduleListAsync(
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // The Table value is the only thing that separates this result from the three sibling
            // builders that follow.
            var tableType = TableType.DailyShiftSchedulesOfShiftScheduleList;
            // Ascending sort on the same key that column 0 uses, as in all four
            // daily-shift-schedule builders.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken)
                }
            };
            // Columns 1 to 4 and 11 use DailyShiftSchedule_204_5 keys, and columns 5 to 10 use
            // week-hour keys. Start and end each appear twice, once as a calendar-day key and once
            // as a time, so the hidden end pair sits at positions 7 and 8.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Re-fetches the sort column's description, as every builder does for its
                    // first column.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName),
                            cancellationToken),
                    Position = 1, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_DailyShiftScheduleGroupName),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_ShiftGroupName),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName),
                            cancellationToken),
                    Position = 4, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey),
                            cancellationToken),
                    Position = 5, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start),
                            cancellationToken),
                    Position = 6, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey),
                            cancellationToken),
                    Position = 7, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End),
                            cancellationToken),
                    Position = 8, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .CalendarInformation_202_NameSet_WeekHour_Duration),
                            cancellationToken),
                    Position = 9, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net),
                            cancellationToken),
                    Position = 10, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order),
                            cancellationToken),
                    Position = 11, Visible = true
                }
            };
            // The caller receives a new DTO and list on each call, so changing the result does not
            // affect later calls.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Builds the same sort, twelve columns, positions and visibility as the
        /// DailyShiftSchedulesOfShiftScheduleList builder; only the Table value differs. The token
        /// parameter has no default here, which matters only inside this class, because the
        /// dispatcher always passes the token.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForSelectDailyShiftSchedulesOfShiftScheduleListAsync(
                CancellationToken cancellationToken)
        {
            // The Table value is the only difference from the builder above.
            var tableType = TableType.SelectDailyShiftSchedulesOfShiftScheduleList;
            // Sortable comes from IsTableTypeSortable, which returns true for this type, as it
            // does for every type it accepts.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken)
                }
            };
            // These twelve entries match the sibling builder's entries line for line, key for key
            // and flag for flag.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Column 0 repeats the sort key through its own accessor call.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName),
                            cancellationToken),
                    Position = 1, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_DailyShiftScheduleGroupName),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_ShiftGroupName),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName),
                            cancellationToken),
                    Position = 4, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey),
                            cancellationToken),
                    Position = 5, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start),
                            cancellationToken),
                    Position = 6, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey),
                            cancellationToken),
                    Position = 7, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End),
                            cancellationToken),
                    Position = 8, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .CalendarInformation_202_NameSet_WeekHour_Duration),
                            cancellationToken),
                    Position = 9, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net),
                            cancellationToken),
                    Position = 10, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order),
                            cancellationToken),
                    Position = 11, Visible = true
                }
            };
            // Thirteen accessor calls have completed by this point, one for the sort and twelve
            // for the columns.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Same layout as the two builders above, stamped with the visualization table type.
        /// GetPossibleInformationKeys lists ten keys for this type, one more than for its siblings,
        /// because it adds WeekHour_Duration.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForDailyShiftSchedulesForShiftScheduleVisualizationListAsync(
                CancellationToken cancellationToken)
        {
            // The Table value is the only thing separating this result from the other three
            // daily-shift-schedule layouts.
            var tableType = TableType.DailyShiftSchedulesForShiftScheduleVisualizationList;
            // Ascending sort on the 204_5 name, identical to the sibling builders.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken)
                }
            };
            // Twelve columns, nine of them visible; positions 1, 7 and 8 are hidden, as in the
            // sibling builders.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Separate fetch for the key the sort status already used.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName),
                            cancellationToken),
                    Position = 1, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_DailyShiftScheduleGroupName),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_ShiftGroupName),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName),
                            cancellationToken),
                    Position = 4, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey),
                            cancellationToken),
                    Position = 5, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start),
                            cancellationToken),
                    Position = 6, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey),
                            cancellationToken),
                    Position = 7, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End),
                            cancellationToken),
                    Position = 8, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration),
                            cancellationToken),
                    Position = 9, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net),
                            cancellationToken),
                    Position = 10, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order),
                            cancellationToken),
                    Position = 11, Visible = true
                }
            };
            // The caller receives a new DTO and list, as with every builder.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Fourth builder with the identical twelve-column daily-shift-schedule layout, differing
        /// only in the Table value. Like the others, it depends on IsTableTypeSortable accepting
        /// its table type.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForDailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationListAsync(
                CancellationToken cancellationToken)
        {
            // Longest table type name in the switch; only the Table value differs from the three
            // sibling results.
            var tableType = TableType.DailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationList;
            // Sortable is true and Descending false, as in every builder except the shift-schedule
            // list.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken)
                }
            };
            // Column keys and flags are the same as in the three sibling builders.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Column 0 repeats the sort key, fetched by its own call.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_204_5_Name),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName),
                            cancellationToken),
                    Position = 1, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_DailyShiftScheduleGroupName),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .DailyShiftSchedule_204_5_Identifier_ShiftGroupName),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName),
                            cancellationToken),
                    Position = 4, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey),
                            cancellationToken),
                    Position = 5, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start),
                            cancellationToken),
                    Position = 6, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey),
                            cancellationToken),
                    Position = 7, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End),
                            cancellationToken),
                    Position = 8, Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey
                                    .CalendarInformation_202_NameSet_WeekHour_Duration),
                            cancellationToken),
                    Position = 9, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net),
                            cancellationToken),
                    Position = 10, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order),
                            cancellationToken),
                    Position = 11, Visible = true
                }
            };
            // Result: Table = the staff-assignment visualization type, with the twelve shared
            // columns.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Four columns, all visible: name, location, shift group and active flag, at positions 0
        /// to 3. The sort is ascending on ShiftSequenceDefinitionName, which is column 0. This
        /// builder makes five accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForShiftSequenceDefinitionsOfShiftScheduleListAsync(
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // This type must also be present in IsTableTypeSortable, or the next step throws.
            var tableType = TableType.ShiftSequenceDefinitionsOfShiftScheduleList;
            // The sort key is also the key of column 0.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftSequenceDefinitionName),
                            cancellationToken)
                }
            };
            // Every entry has Visible = true, so the default view shows all four keys that
            // GetPossibleInformationKeys offers for this table.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // The same key as the sort, fetched again by a separate call.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftSequenceDefinitionName),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftSequenceDefinitionDto_Location),
                            cancellationToken),
                    Position = 1, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftSequenceDefinitionDto_ShiftGroup),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftSequenceDefinitionDto_IsActive),
                            cancellationToken),
                    Position = 3, Visible = true
                }
            };
            // The caller receives a four-column layout with no hidden columns.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Six columns, all visible: name, alternative name, duration, and the IsBreak, IsBusiness
        /// and CanHaveOverlapping flags, in that order. The sort is ascending on ShiftGroupName.
        /// This builder makes seven accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForShiftGroupsOfShiftScheduleListAsync(
                CancellationToken cancellationToken)
        {
            // This type is one of the eleven that IsTableTypeSortable accepts.
            var tableType = TableType.ShiftGroupsOfShiftScheduleList;
            // The sort key is also the key of column 0.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupName),
                            cancellationToken)
                }
            };
            // Columns 1 to 5 use ShiftGroupsOfShiftSchedule_ keys, which are distinct from the
            // ShiftGroupDto_NameAlternative key used by the selection list builder.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Re-fetches the ShiftGroupName description, as the sort did.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupName),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupsOfShiftSchedule_NameAlternative),
                            cancellationToken),
                    Position = 1, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupsOfShiftSchedule_Duration),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupsOfShiftSchedule_IsBreak),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupsOfShiftSchedule_IsBusiness),
                            cancellationToken),
                    Position = 4, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupsOfShiftSchedule_CanHaveOverlapping),
                            cancellationToken),
                    Position = 5, Visible = true
                }
            };
            // All six columns are visible in the returned layout.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Three columns: a name and an alternative name, both visible, and SelectedItemsCount at
        /// position 2, hidden. The sort is on SelectShiftGroupsForShiftGroupAssignmentsListName
        /// rather than ShiftGroupName, and the builder makes four accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForSelectShiftGroupsForShiftGroupAssignmentsListAsync(
                CancellationToken cancellationToken)
        {
            // The Table value identifies this as the selection variant of the shift-group list.
            var tableType = TableType.SelectShiftGroupsForShiftGroupAssignmentsList;
            // The sort key is also the key of column 0.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey
                                .SelectShiftGroupsForShiftGroupAssignmentsListName), cancellationToken)
                }
            };
            // These entries set Position and Visible on separate lines, but the shape matches the
            // other builders: positions 0 to 2 in list order.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Same key as the sort, fetched by its own call.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.SelectShiftGroupsForShiftGroupAssignmentsListName),
                            cancellationToken),
                    Position = 0,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftGroupDto_NameAlternative),
                            cancellationToken),
                    Position = 1,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ShiftScheduleGroupIdsDto_SelectedItemsCount),
                            cancellationToken),
                    Position = 2,
                    Visible = false
                }
            };
            // The result has two visible columns and one hidden count column.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Three columns: name and identifier visible, ValidityPeriod at position 2 hidden. The
        /// sort is ascending on ContractAssignedToShiftScheduleName, and the builder makes four
        /// accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForContractsAssignedToShiftScheduleListAsync(
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // This type must stay in IsTableTypeSortable for this builder to run.
            var tableType = TableType.ContractsAssignedToShiftScheduleList;
            // The sort key is also the key of column 0.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ContractAssignedToShiftScheduleName),
                            cancellationToken)
                }
            };
            // The ContractsAssignedToShiftScheduleDto_ prefix covers the identifier and validity
            // columns, while the name column has its own key.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Separate fetch of the sort column's description.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ContractAssignedToShiftScheduleName),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ContractsAssignedToShiftScheduleDto_Identifier),
                            cancellationToken),
                    Position = 1, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.ContractsAssignedToShiftScheduleDto_ValidityPeriod),
                            cancellationToken),
                    Position = 2, Visible = false
                }
            };
            // The result has two visible columns and one hidden.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Seven columns, all visible, at positions 0 to 6. The sort is ascending on the identifier
        /// key, which is also column 0, rather than on FullName at position 1. This builder makes
        /// eight accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto>
            GetDefaultTableViewConfigurationForStaffAssignedToShiftScheduleViaContractListAsync(
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // The last of the eleven table types the dispatcher accepts.
            var tableType = TableType.StaffAssignedToShiftScheduleViaContractList;
            // Sorting by identifier means the default order follows the identifier values, not the
            // names.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType, SortStatus = new TableSortStatusDto
                {
                    Sortable = this.IsTableTypeSortable(tableType), Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_Identifier),
                            cancellationToken)
                }
            };
            // The three validity-period columns sit together at positions 3 to 5, followed by the
            // priority number at 6.
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Same key as the sort, fetched again.
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_Identifier),
                            cancellationToken),
                    Position = 0, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_FullName),
                            cancellationToken),
                    Position = 1, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_AdditionalShiftRelatedData),
                            cancellationToken),
                    Position = 2, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_ValidityPeriod),
                            cancellationToken),
                    Position = 3, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_ValidityPeriodForContract),
                            cancellationToken),
                    Position = 4, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_ValidityPeriodForGroup),
                            cancellationToken),
                    Position = 5, Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await this.tableConfigurationDataAccessor
                        .GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(
                                TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_PriorityNumber),
                            cancellationToken),
                    Position = 6, Visible = true
                }
            };
            // The caller receives a seven-column layout with nothing hidden.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Serves only ContractList and ContractAssignmentInfoList, and returns bare columns rather
        /// than a full TableViewConfigurationDto. It sets no Table and no sort, and it never
        /// consults IsTableTypeSortable, so these types need no case there. Each supported call
        /// makes exactly one accessor call and returns a one-element array.
        /// </summary>
        public async Task<IEnumerable<TableInformationConfigurationDto>>
            GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType,
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // None of the eleven predefined types is accepted here, and they fall through to the
            // throwing default.
            switch (tableType)
            {
                // One visible column for the DailyShiftScheduleGroup_Name key.
                case TableType.ContractList:
                    // Position is not set on this entry, so it keeps the DTO's default value. The
                    // ContractAssignmentInfoList entry sets its position explicitly.
                    return new[]
                    {
                        new TableInformationConfigurationDto()
                        {
                            // Awaited before the array is created; if the accessor call fails, no
                            // array is returned.
                            InformationDescription = await this.tableConfigurationDataAccessor
                                .GetTableInformationDescriptionAsync(
                                    new TableInformationDefinitionDto(TableInformationKey.DailyShiftScheduleGroup_Name),
                                    cancellationToken),
                            Visible = true
                        }
                    };
                // One visible column for WorkZone_NameActive.
                case TableType.ContractAssignmentInfoList:
                    // Position 21 is the only explicit position among the extension columns.
                    return new[]
                    {
                        new TableInformationConfigurationDto()
                        {
                            // A single accessor call with the caller's token.
                            InformationDescription = await this.tableConfigurationDataAccessor
                                .GetTableInformationDescriptionAsync(
                                    new TableInformationDefinitionDto(TableInformationKey.WorkZone_NameActive),
                                    cancellationToken),
                            Visible = true, Position = 21
                        }
                    };
                // Every predefined type and every other value ends in the helper's exception,
                // which faults the returned task.
                default:
                    throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// Synchronous key list that matches the extension columns one to one: the same two table
        /// types, one key each, in the same pairing. Everything else throws. The two extension
        /// switches must be edited together to stay aligned.
        /// </summary>
        public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
        {
            // No accessor access, so this works whatever the injected accessor is.
            switch (tableType)
            {
                // Same key the extension method fetches for ContractList.
                case TableType.ContractList:
                    return new[] {TableInformationKey.DailyShiftScheduleGroup_Name};
                // Same key the extension method fetches for ContractAssignmentInfoList.
                case TableType.ContractAssignmentInfoList: return new[] {TableInformationKey.WorkZone_NameActive};
                // Predefined table types throw here too; their keys come from
                // GetPossibleInformationKeys.
                default: throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// The keys a user may choose for one of the eleven predefined tables: the columns of its
        /// predefined layout. Other table types throw like the other members.
        /// </summary>
        public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
        {
            // Each case returns a new array. Keys appear in the order of their predefined columns,
            // but some cases list fewer keys than the layout has columns, as noted per case.
            switch (tableType)
            {
                // Same three keys as the shift-schedule layout, in column order.
                case TableType.ShiftSchedulesList:
                    return new[]
                    {
                        TableInformationKey.ShiftScheduleName,
                        TableInformationKey.ShiftScheduleInformation_TableField01_Identifier,
                        TableInformationKey.ShiftScheduleInformation_TableField02_Scheduling
                    };
                // Four keys. WeekHour_Duration, which the predefined layout shows visibly at
                // position 3, is not listed, while the hidden End and Duration_Net are.
                case TableType.DailyWorkSchedulesOfShiftScheduleList:
                    return new[]
                    {
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net
                    };
                // Nine keys. The group-name columns at positions 2 and 3 and WeekHour_Duration at
                // position 9 of the predefined layout are not listed; the three hidden columns
                // are.
                case TableType.DailyShiftSchedulesOfShiftScheduleList:
                    return new[]
                    {
                        TableInformationKey.CalendarInformation_204_5_Name,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order
                    };
                // Same nine keys as the case above, matching the shared twelve-column layout in
                // the same way.
                case TableType.SelectDailyShiftSchedulesOfShiftScheduleList:
                    return new[]
                    {
                        TableInformationKey.CalendarInformation_204_5_Name,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order
                    };
                // Ten keys: the nine of the neighbouring daily-shift-schedule cases plus
                // WeekHour_Duration, placed before Duration_Net.
                case TableType.DailyShiftSchedulesForShiftScheduleVisualizationList:
                    return new[]
                    {
                        TableInformationKey.CalendarInformation_204_5_Name,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order
                    };
                // Same nine keys as the first two daily-shift-schedule cases, without
                // WeekHour_Duration.
                case TableType.DailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationList:
                    return new[]
                    {
                        TableInformationKey.CalendarInformation_204_5_Name,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftName,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_ShiftSequenceName,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Start,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End_CalendarDayKey,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_End,
                        TableInformationKey.CalendarInformation_202_NameSet_WeekHour_Duration_Net,
                        TableInformationKey.DailyShiftSchedule_204_5_Identifier_Order
                    };
                // Same four keys and order as the sequence-definition layout.
                case TableType.ShiftSequenceDefinitionsOfShiftScheduleList:
                    return new[]
                    {
                        TableInformationKey.ShiftSequenceDefinitionName,
                        TableInformationKey.ShiftSequenceDefinitionDto_Location,
                        TableInformationKey.ShiftSequenceDefinitionDto_ShiftGroup,
                        TableInformationKey.ShiftSequenceDefinitionDto_IsActive
                    };
                // Same six keys and order as the shift-group layout.
                case TableType.ShiftGroupsOfShiftScheduleList:
                    return new[]
                    {
                        TableInformationKey.ShiftGroupName,
                        TableInformationKey.ShiftGroupsOfShiftSchedule_NameAlternative,
                        TableInformationKey.ShiftGroupsOfShiftSchedule_Duration,
                        TableInformationKey.ShiftGroupsOfShiftSchedule_IsBreak,
                        TableInformationKey.ShiftGroupsOfShiftSchedule_IsBusiness,
                        TableInformationKey.ShiftGroupsOfShiftSchedule_CanHaveOverlapping
                    };
                // Same three keys as the selection layout, including the count key that the layout
                // hides.
                case TableType.SelectShiftGroupsForShiftGroupAssignmentsList:
                    return new[]
                    {
                        TableInformationKey.SelectShiftGroupsForShiftGroupAssignmentsListName,
                        TableInformationKey.ShiftGroupDto_NameAlternative,
                        TableInformationKey.ShiftScheduleGroupIdsDto_SelectedItemsCount
                    };
                // Same three keys as the contract layout, including the hidden validity period.
                case TableType.ContractsAssignedToShiftScheduleList:
                    return new[]
                    {
                        TableInformationKey.ContractAssignedToShiftScheduleName,
                        TableInformationKey.ContractsAssignedToShiftScheduleDto_Identifier,
                        TableInformationKey.ContractsAssignedToShiftScheduleDto_ValidityPeriod
                    };
                // Same seven keys and order as the staff layout.
                case TableType.StaffAssignedToShiftScheduleViaContractList:
                    return new[]
                    {
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_Identifier,
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_FullName,
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_AdditionalShiftRelatedData,
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_ValidityPeriod,
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_ValidityPeriodForContract,
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_ValidityPeriodForGroup,
                        TableInformationKey.StaffAssignedToShiftScheduleViaContractDto_PriorityNumber
                    };
                // The two extension table types throw here; their keys come from
                // GetExtensionForPossibleInformationKeys.
                default:
                    throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// Returns true for exactly the eleven predefined table types and never returns false. Any
        /// other type, including the two extension types, throws. Every builder calls this before
        /// its first await, so a type missing here fails before any accessor call.
        /// </summary>
        public bool IsTableTypeSortable(TableType tableType)
        {
            // The eleven cases share one return, so every supported table is sortable. A type can
            // only be made unsortable by giving it its own case that returns false.
            switch (tableType)
            {
                case TableType.ShiftSchedulesList:
                case TableType.DailyWorkSchedulesOfShiftScheduleList:
                case TableType.DailyShiftSchedulesOfShiftScheduleList:
                case TableType.SelectDailyShiftSchedulesOfShiftScheduleList:
                case TableType.DailyShiftSchedulesForShiftScheduleVisualizationList:
                case TableType.DailyShiftSchedulesForShiftScheduleWithStaffAssignmentVisualizationList:
                case TableType.ShiftSequenceDefinitionsOfShiftScheduleList:
                case TableType.ShiftGroupsOfShiftScheduleList:
                case TableType.SelectShiftGroupsForShiftGroupAssignmentsList:
                case TableType.ContractsAssignedToShiftScheduleList:
                case TableType.StaffAssignedToShiftScheduleViaContractList:
                    // Reached by each of the eleven labels above; no other value returns true.
                    return true;
                // Covers every type outside the list, so callers must not treat this method as a
                // harmless check on arbitrary table types.
                default:
                    throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// Raises the exception itself instead of returning it. The declared exception return type
        /// lets every call site be written as a throw expression, so each default branch needs no
        /// return value.
        /// </summary>
        private TableConfigurationTableTypeIsNotSupportedException GetTableConfigurationTableTypeIsNotSupportedException(
            TableType tableType)
        {
            // The message is "not supported table type " followed by the name that
            // EnumUtils.GetNameOfValue gives for the value. The same message comes from all five
            // public members.
            throw new TableConfigurationTableTypeIsNotSupportedException("not supported table type " + EnumUtils.GetNameOfValue<TableType>(tableType));
        }
    }
}
