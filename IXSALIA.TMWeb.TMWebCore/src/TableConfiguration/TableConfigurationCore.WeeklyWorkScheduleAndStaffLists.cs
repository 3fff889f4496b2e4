/*
 * Builds the default column layout for four staff- and schedule-related tables, each as a
 * TableViewConfigurationDto. Each private method fixes its table type and asks IsTableTypeSortable
 * whether that table can be sorted. It sets an ascending sort on the same information key that it
 * places at position 0. Every column description is resolved through
 * GetTableInformationDescriptionAsync, awaited one at a time with the caller's cancellation token.
 * All columns start visible and are numbered from zero in list order, so list order and Position
 * describe the same layout.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        #region Private Methods

        /// <summary>
        /// Yields a two-column default: staff at position 0 and contract at position 1, sorted
        /// ascending by the staff column. The sort target and the first column are fetched by two
        /// separate lookups with the same key. Whether those two lookups return the same object
        /// depends on GetTableInformationDescriptionAsync, not on this method.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForContractsUsingWeeklyWorkScheduleListAsync(CancellationToken cancellationToken = default)
        {
            // Kept in a local because it is used twice, as the Table of the result and as the
            // argument to IsTableTypeSortable. This keeps both always referring to the same table
            // type.
            var table = TableType.ContractsUsingWeeklyWorkScheduleList;

            // Member initializers run in textual order, so the sort column is looked up before any
            // list entry, and list entries are looked up from position 0 upward. If any lookup
            // throws, construction stops and the exception reaches the caller, so no partly filled
            // configuration is returned.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = table,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(table),
                    Descending = false,
                    SortedTableInformation = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnContractsUsingWeeklyWorkScheduleStaff), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions are zero-based and equal each entry's index in the list.
                        // Inserting a column in the middle means renumbering every later Position
                        // to keep that match.
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnContractsUsingWeeklyWorkScheduleStaff), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnContractsUsingWeeklyWorkScheduleContract), cancellationToken),
                        Position = 1,
                        Visible = true
                    }
                }
            };

            // The outer object and its list are created anew on each call, so a caller can reorder
            // or hide columns in the result without altering the next default built here.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Seven columns at positions 0 to 6: staff, work schedule, assigned from, assigned to,
        /// deviating work schedule, work schedule counter and days of reference. Sorting is
        /// ascending by the staff column.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffAssignedToWeeklyWorkScheduleListAsync(CancellationToken cancellationToken = default)
        {
            // Same role as in the other methods: one value feeds both the result's Table and the
            // sortability check.
            var table = TableType.StaffAssignedToWeeklyWorkScheduleList;

            // Like the other defaults, the sort is ascending; Descending is hard-coded to false
            // rather than taken from any input.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = table,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(table),
                    Descending = false,
                    SortedTableInformation = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffAssignedToWeeklyWorkScheduleStaff), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The staff key appears here and again in SortStatus. Changing the default
                        // sort column means changing the key in SortStatus; the position-0 key can
                        // stay, since the two are set independently.
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffAssignedToWeeklyWorkScheduleStaff), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffAssignedToWeeklyWorkScheduleWorkSchedule), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffAssignedToWeeklyWorkScheduleAssignedFrom), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffAssignedToWeeklyWorkScheduleAssignedTo), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffAssignedToWeeklyWorkScheduleDeviatingWorkSchedule), cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffAssignedToWeeklyWorkScheduleWorkScheduleCounter), cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffAssignedToWeeklyWorkScheduleDaysOfReference), cancellationToken),
                        Position = 6,
                        Visible = true
                    }
                }
            };

            // The seven lookups plus the sort lookup make eight awaited calls, done one after
            // another; nothing here runs them in parallel, so build time grows with the column
            // count.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Eight columns at positions 0 to 7, opening with the week and sorting ascending on it.
        /// The staff column uses the MandatoryOvertimeStaff key; the rest are department, shift
        /// name, from, to, mandatory overtime and employee.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffMandatoryOvertimeListAsync(CancellationToken cancellationToken = default)
        {
            var table = TableType.StaffMandatoryOvertimeList;

            // Sortable only records what IsTableTypeSortable answers for this table. The sort
            // column and direction are filled in regardless of that answer, so a consumer must
            // check Sortable before using them.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = table,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(table),
                    Descending = false,
                    SortedTableInformation = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeWeek), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Position 0 holds the same key as SortedTableInformation, the pattern
                        // every method in this file follows. If the sort key changes, keeping that
                        // pattern means moving the new key to position 0 too.
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeWeek), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.MandatoryOvertimeStaff), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeDepartment), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeShiftName), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeFrom), cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeTo), cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeMandatoryOvertime), cancellationToken),
                        Position = 6,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffMandatoryOvertimeEmployee), cancellationToken),
                        Position = 7,
                        Visible = true
                    }
                }
            };

            // Eight entries plus the sort description mean nine awaited lookups before this result
            // is available.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Three columns at positions 0 to 2: staff owner, staff and department. Sorting is
        /// ascending by the staff owner column.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForIrregularityReportStaffVisibilityListAsync(CancellationToken cancellationToken = default)
        {
            // Passed to IsTableTypeSortable below, so the sortable flag reflects this table type
            // alone.
            var table = TableType.IrregularityReportStaffVisibilityList;

            // If the cancellation token is signalled, the effect depends on whether
            // GetTableInformationDescriptionAsync observes it; this method only forwards the token
            // to each lookup.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = table,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(table),
                    Descending = false,
                    SortedTableInformation = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffVisibilityStaffOwner), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Staff owner is both the first visible column and the sort target.
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffVisibilityStaffOwner), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffVisibilityStaff), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await this.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ColumnStaffVisibilityDepartment), cancellationToken),
                        Position = 2,
                        Visible = true
                    }
                }
            };

            // The result always has Visible true for all three columns; hiding one is left to
            // whoever modifies the returned configuration.
            return tableViewConfiguration;
        }

        #endregion
    }
}
