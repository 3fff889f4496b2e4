/*
 * Builds the built-in default column layouts for four list tables: the role list, the Plus6
 * trouble bookings list, the time account overview list and the contract assignment info list.
 * Each private method creates a TableViewConfigurationDto for its table type and sets an ascending
 * sort on that table's first column. The Sortable flag comes from IsTableTypeSortable. Each method
 * then fills an ordered list of column entries, each with a position and a visibility flag,
 * resolving every column description through GetTableInformationDescriptionAsync with the caller's
 * cancellation token. The contract assignment layout also appends extra columns supplied through
 * the shift distribution module base after its fixed ones.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        /// <summary>
        /// Default layout for the role list: six columns at positions 0 to 5, of which only role
        /// number and function number are visible. It is sorted ascending by role number.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForRoleListAsync(CancellationToken cancellationToken = default)
        {
            // Kept in a local so the Table property and the IsTableTypeSortable check are
            // guaranteed to use the same table type.
            var tableType = TableType.RoleList;
            TableViewConfigurationDto defaultTableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType
            };
            // The sorted column and ascending direction are set whatever IsTableTypeSortable
            // returns. Only the Sortable flag reflects that check, so callers must consult it
            // before applying the sort.
            defaultTableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(tableType),
                Descending = false,
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleListRoleNumber), cancellationToken)
            };
            // The awaits inside the collection initializer run in textual order, so the six
            // descriptions are fetched one after another rather than concurrently. Cancelling the
            // token can stop the build partway, before the list is assigned.
            defaultTableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // The sort status above and this entry make separate lookups for the same key,
                    // so the two InformationDescription values come from independent calls.
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleListRoleNumber), cancellationToken),
                    Position = 0,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleName), cancellationToken),
                    Position = 1,
                    Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleListFunctionNumber), cancellationToken),
                    Position = 2,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleListFunctionName), cancellationToken),
                    Position = 3,
                    Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleListRemarks), cancellationToken),
                    Position = 4,
                    Visible = false
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.RoleListMNFunTeamNumber), cancellationToken),
                    Position = 5,
                    Visible = false
                },
            };
            // The caller receives a freshly built object on every call; nothing here is cached
            // between calls.
            return defaultTableViewConfiguration;
        }

        /// <summary>
        /// Default layout for the Plus6 trouble bookings list: seven columns at positions 0 to 6,
        /// all visible, sorted ascending by booking date.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForPlus6TroubleBookingsListAsync(CancellationToken cancellationToken = default)
        {
            var tableType = TableType.Plus6TroubleBookingsList;
            TableViewConfigurationDto defaultTableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType
            };
            // Ascending sort on the booking date, which is also the column at position 0.
            defaultTableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(tableType),
                Descending = false,
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingDate), cancellationToken)
            };
            // Positions run consecutively from 0 to 6, matching the list order, so sorting by
            // Position or keeping list order yields the same column sequence.
            defaultTableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingDate), cancellationToken),
                    Position = 0,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingOffshift), cancellationToken),
                    Position = 1,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingStartTimeShiftDay), cancellationToken),
                    Position = 2,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingStartTimeShift), cancellationToken),
                    Position = 3,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingDuration), cancellationToken),
                    Position = 4,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingEmployeesRequired), cancellationToken),
                    Position = 5,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Plus6TroubleBookingEmployeesRemaining), cancellationToken),
                    Position = 6,
                    Visible = true
                }
            };
            return defaultTableViewConfiguration;
        }

        /// <summary>
        /// Default layout for the time account overview list: five visible columns at positions 0
        /// to 4, sorted ascending by employee initials.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForTimeAccountOverviewListAsync(CancellationToken cancellationToken = default)
        {
            var tableType = TableType.TimeAccountOverviewList;
            TableViewConfigurationDto defaultTableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType
            };
            // The sort key is the same column placed at position 0 below, so the default view
            // opens ordered by its leftmost column.
            defaultTableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(tableType),
                Descending = false,
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountEmployeeInitials), cancellationToken)
            };
            // Initials, last name, first name, staff number and running hours appear in that
            // order. Every column here is visible, unlike the role list, which hides four of its
            // six.
            defaultTableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountEmployeeInitials), cancellationToken),
                    Position = 0,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountEmployeeLastName), cancellationToken),
                    Position = 1,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountEmployeeFirstName), cancellationToken),
                    Position = 2,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountOverviewStaffNumber), cancellationToken),
                    Position = 3,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountRunningHours), cancellationToken),
                    Position = 4,
                    Visible = true
                },
            };
            return defaultTableViewConfiguration;
        }

        /// <summary>
        /// Default layout for the contract assignment info list: five fixed visible columns, plus
        /// whatever columns the shift distribution module base supplies for this table type. Sorted
        /// ascending by employee initials.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForContractAssignmentInfoListAsync(CancellationToken cancellationToken = default)
        {
            var tableType = TableType.ContractAssignmentInfoList;
            TableViewConfigurationDto defaultTableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType
            };
            // Same sort pattern as the other tables: ascending, keyed on the column that sits at
            // position 0.
            defaultTableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(tableType),
                Descending = false,
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractAssignmentEmployeeInitials), cancellationToken)
            };
            // Positions step by ten (0, 10, 20, 30, 40) instead of by one as in the other tables.
            // Ordering by Position still gives initials, shift group, role list, shift day
            // summary, working condition.
            defaultTableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractAssignmentEmployeeInitials), cancellationToken),
                    Position = 0,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractAssignmentShiftGroup), cancellationToken),
                    Position = 10,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractAssignmentRoleList), cancellationToken),
                    Position = 20,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractAssignmentShiftDaySummary), cancellationToken),
                    Position = 30,
                    Visible = true
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractAssignmentWorkingCondition), cancellationToken),
                    Position = 40,
                    Visible = true
                },
            };
            // result refers to the configuration built above, so the extension columns added below
            // end up in the returned object's InformationConfiguration list.
            TableViewConfigurationDto result = defaultTableViewConfiguration;
            // The cast calls the member through ITableConfigurationCoreForDistributionModuleBase
            // for this table type. The loop runs only after the fixed list exists, so returned
            // columns always follow the five defaults in list order, with whatever Position values
            // they carry. An empty result leaves the five defaults unchanged.
            foreach (var tableInformation in await ((ITableConfigurationCoreForDistributionModuleBase)TableConfigurationCoreForShiftDistributionModuleBase).GetExtensionForPredefinedTableViewConfigurationAsync(tableType, cancellationToken))
            {
                // Add is available because InformationConfiguration was just assigned a List
                // instance in this method.
                result.InformationConfiguration.Add(tableInformation);
            }
            // Returns the fixed columns followed by the extension columns in the order the module
            // base produced them.
            return result;
        }
    }
}
