/*
 * Builds the default column layouts for two leave-related tables, one for leave entitlement
 * definitions and one for leave info entries, as partial members of the table configuration core.
 * Each method creates a TableViewConfigurationDto tagged with its TableType. It then fills in a
 * sort status whose sortability comes from IsTableTypeSortable and whose sorted column is looked
 * up with GetTableInformationDescriptionAsync. Finally it adds an ordered list of column entries,
 * each carrying a looked-up description, a zero-based Position and a Visible flag. The sort status
 * is set before the column list, and every lookup is awaited one after another with the caller's
 * cancellation token.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        /// <summary>
        /// Returns the default view for the leave entitlement definition list: ascending sort on
        /// the name column, and six columns at positions 0 to 5. Four of the six start visible,
        /// because UnitOfCapacityDemand (position 2) and LeaveCategoryName (position 5) are hidden.
        /// Each call constructs a new DTO and a new column list.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForLeaveEntitlementDefinitionListAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The table type is held in one local so that the DTO's Table value and the
            // IsTableTypeSortable check always refer to the same table.
            TableType tableType = TableType.LeaveEntitlementDefinitionList;
            // Only Table is set here; SortStatus and InformationConfiguration are assigned in the
            // steps below before the DTO is returned.
            TableViewConfigurationDto tableViewConfiguration = new TableViewConfigurationDto { Table = tableType };

            // Configure information/column sorting configuration
            tableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(tableType),
                Descending = false, // order sorting as default
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionName), cancellationToken),
            };

            // Configure sorted tableInformation configuration
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>()
            {
                // Configure Name
                new TableInformationConfigurationDto()
                {
                    // The Name column at position 0 is resolved from the same key as the sort
                    // column above, so by default the table is sorted on its first, visible
                    // column. The description is fetched by a second, separate call rather than
                    // reused from the sort status. Within this collection initializer, each await
                    // finishes before the next entry's lookup starts.
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionName), cancellationToken),
                    Position = 0,
                    Visible = true,
                },

                // Configure AllowPersonnelPlanningDefined
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionGetAllowPersonnelPlanningDefined), cancellationToken),
                    Position = 1,
                    Visible = true,
                },

                // Configure UnitOfCapacityDemand
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionGetUnitOfCapacityDemand), cancellationToken),
                    Position = 2,
                    Visible = false,
                },

                // Configure Description
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionGetDescription), cancellationToken),
                    Position = 3,
                    Visible = true,
                },

                // Configure ShortName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionGetShortName), cancellationToken),
                    Position = 4,
                    Visible = true,
                },

                // Configure LeaveCategoryName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveEntitlementDefinitionGetLeaveCategoryName), cancellationToken),
                    Position = 5,
                    Visible = false,
                },

            };

            // The list order matches Position, which runs without gaps from 0 to 5, so a consumer
            // can rely on either one for column order.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Returns the default view for the leave info list: ascending sort on the start date
        /// column, and twelve columns at positions 0 to 11. Eight of the twelve start visible;
        /// LeaveStatus, DisplayFrom, DisplayTo and EmployeeGroupName are hidden. It follows the
        /// same pattern as the entitlement definition method, so a new column needs a new key, the
        /// next Position and a visibility choice.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForLeaveInfoListAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // As in the entitlement method, this one local feeds both the DTO's Table value and
            // the sortability check.
            TableType tableType = TableType.LeaveInfoList;
            // SortStatus and InformationConfiguration are assigned after this point, in that
            // order, before the DTO is returned.
            TableViewConfigurationDto tableViewConfiguration = new TableViewConfigurationDto { Table = tableType };

            // Configure information/column sorting configuration
            tableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(tableType),
                Descending = false, // order sorting as default
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetStartDate), cancellationToken),
            };

            // Configure sorted tableInformation configuration
            tableViewConfiguration.InformationConfiguration = new List<TableInformationConfigurationDto>()
            {
                // Configure StartDate
                new TableInformationConfigurationDto()
                {
                    // StartDate uses the same key as the default sort column and sits at position
                    // 0, so the default sort runs on the first column shown. The twelve lookups in
                    // this list run one after another, and each receives the same cancellation
                    // token.
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetStartDate), cancellationToken),
                    Position = 0,
                    Visible = true,
                },

                // Configure EndDate
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetEndDate), cancellationToken),
                    Position = 1,
                    Visible = true,
                },

                // Configure LeaveStatus
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetLeaveStatus), cancellationToken),
                    Position = 2,
                    Visible = false,
                },

                // Configure DisplayFrom
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetDisplayFrom), cancellationToken),
                    Position = 3,
                    Visible = false,
                },

                // Configure DisplayTo
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetDisplayTo), cancellationToken),
                    Position = 4,
                    Visible = false,
                },

                // Configure Notes
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetNotes), cancellationToken),
                    Position = 5,
                    Visible = true,
                },

                // Configure HandOverNotes
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetHandOverNotes), cancellationToken),
                    Position = 6,
                    Visible = true,
                },

                // Configure LeaveEntitlementDefinitionName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetLeaveEntitlementDefinitionName), cancellationToken),
                    Position = 7,
                    Visible = true,
                },

                // Configure DispositionCodeDefinitionName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetDispositionCodeDefinitionName), cancellationToken),
                    Position = 8,
                    Visible = true,
                },

                // Configure EmployeeGroupName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetEmployeeGroupName), cancellationToken),
                    Position = 9,
                    Visible = false,
                },

                // Configure BelongingLeaveRequestName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetBelongingLeaveRequestName), cancellationToken),
                    Position = 10,
                    Visible = true,
                },

                // Configure ResolvedStatusName
                new TableInformationConfigurationDto()
                {
                    InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.LeaveInfoGetResolvedStatusName), cancellationToken),
                    Position = 11,
                    Visible = true,
                },
            };

            // Positions here run without gaps from 0 to 11 and follow the list order, so adding or
            // removing a column means renumbering every entry after it.
            return tableViewConfiguration;
        }
    }
}
