/*
 * Builds the default table views for four lists: holiday definitions, weekly work schedules,
 * contracts and distribution modules. Each method sets the table type on a new
 * TableViewConfigurationDto and asks IsTableTypeSortable whether that type may be sorted. It then
 * picks a default sort column and direction and builds an ordered column list whose descriptions
 * come from GetTableInformationDescriptionAsync. Every lookup is awaited before the next one
 * starts, and the cancellation token is passed to each. The contract list also appends extension
 * columns from TableConfigurationCoreForShiftDistributionModuleBase after its predefined ones.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration;

/// <summary>
///     Represents the table configuration core
/// </summary>
public partial class TableConfigurationCore : ITableConfigurationCore
{
    /// <summary>
    /// Default for the holiday definition list: sorted in descending order of the date column, with
    /// seven columns of which the two error-message columns start hidden.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForHolidayDefinitionsListAsync(CancellationToken cancellationToken = default)
    {
        // One local holds the table type for both the dto and the sortability check, so the two
        // cannot name different tables.
        var tableType = TableType.HolidayDefinitionList;
        var tableViewConfigurationDto = new TableViewConfigurationDto { Table = tableType };
        // The sort column is looked up with the same key as the date column at position 0, so both
        // refer to that one column; the description is fetched twice rather than shared.
        tableViewConfigurationDto.SortStatus = new TableSortStatusDto
        {
            Sortable = IsTableTypeSortable(tableType),
            Descending = true,
            SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnDateName), cancellationToken)
        };
        // Positions run 0 to 6 in the same order as the list entries; a new column added in the
        // middle needs every later Position renumbered to keep them consecutive.
        tableViewConfigurationDto.InformationConfiguration = new List<TableInformationConfigurationDto>
        {
            new()
            {
                // Each await finishes before the next element is built, so the seven lookups run
                // one after another; if one throws or is cancelled, the method fails and no partly
                // filled dto is returned.
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnDateName), cancellationToken),
                Position = 0,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionName),
                    cancellationToken),
                Position = 1,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnTypeName),
                    cancellationToken),
                Position = 2,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnCalculatedHours),
                    cancellationToken),
                Position = 3,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnWeekdayName),
                    cancellationToken),
                Position = 4,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnErrormessage),
                    cancellationToken),
                Position = 5,
                Visible = false
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayDefinitionListColumnBehindErrormessage),
                    cancellationToken),
                Position = 6,
                Visible = false
            }
        };
        // The dto is returned with Table, SortStatus and InformationConfiguration all set; no
        // other properties are assigned here.
        return tableViewConfigurationDto;
    }

    /// <summary>
    /// Default for the weekly work schedule list: sorted ascending by schedule name, with three
    /// columns, all visible.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWeeklyWorkScheduleListAsync(CancellationToken cancellationToken = default)
    {
        var tableType = TableType.WeeklyWorkScheduleList;
        var tableViewConfigurationDto = new TableViewConfigurationDto { Table = tableType };
        // The sort column is the name column at position 1, not the alias column shown first.
        tableViewConfigurationDto.SortStatus = new TableSortStatusDto
        {
            Sortable = IsTableTypeSortable(tableType),
            Descending = false,
            SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WeeklyWorkScheduleName), cancellationToken)
        };
        tableViewConfigurationDto.InformationConfiguration = new List<TableInformationConfigurationDto>
        {
            new()
            {
                // The alias column takes position 0, so it is shown to the left of the name the
                // list is sorted by.
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkScheduleNameAlias), cancellationToken),
                Position = 0,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WeeklyWorkScheduleName),
                    cancellationToken),
                Position = 1,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WeeklyWorkScheduleDescription),
                    cancellationToken),
                Position = 2,
                Visible = true
            }
        };

        return tableViewConfigurationDto;
    }

    /// <summary>
    /// Default for the contract list: four predefined visible columns sorted ascending by weekly
    /// work time, followed by any extension columns for this table type.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForContractListAsync(CancellationToken cancellationToken = default)
    {
        var tableType = TableType.ContractList;
        var tableViewConfigurationDto = new TableViewConfigurationDto { Table = tableType };
        // The sort key matches the column at position 0, so by default the list is ordered by its
        // first column.
        tableViewConfigurationDto.SortStatus = new TableSortStatusDto
        {
            Sortable = IsTableTypeSortable(tableType),
            Descending = false,
            SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WeeklyContractWorkTimePerWeek),
                cancellationToken)
        };
        // Only the four predefined columns are created here; their positions 0 to 3 must stay
        // consecutive because the extension loop below numbers its columns from the list count.
        tableViewConfigurationDto.InformationConfiguration = new List<TableInformationConfigurationDto>
        {
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WeeklyContractWorkTimePerWeek),
                    cancellationToken),
                Position = 0,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayNameAlias), cancellationToken),
                Position = 1,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ContractName), cancellationToken),
                Position = 2,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WeeklyContractWeeklyHoliday),
                    cancellationToken),
                Position = 3,
                Visible = true
            }
        };

        // The extension columns are requested only after the predefined list is complete; if none
        // come back, the view keeps just the four predefined columns.
        foreach (var customInformationConfiguration in await TableConfigurationCoreForShiftDistributionModuleBase.GetExtensionForPredefinedTableViewConfigurationAsync(tableType, cancellationToken))
        {
            // Position is taken from the current count before each Add, so any position an
            // extension column came with is overwritten. With four predefined columns, the first
            // extension gets 4 and the second gets 5.
            customInformationConfiguration.Position = tableViewConfigurationDto.InformationConfiguration.Count;
            // Visible and the description of an extension column are kept as they were returned;
            // only Position is changed.
            tableViewConfigurationDto.InformationConfiguration.Add(customInformationConfiguration);
        }

        return tableViewConfigurationDto;
    }


    /// <summary>
    /// Default for the distribution module list: sorted ascending by module name, with seven
    /// columns of which only name and valid-from start visible.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForDistributionModulesListAsync(CancellationToken cancellationToken = default)
    {
        var tableType = TableType.DistributionModulesList;
        var tableViewConfigurationDto = new TableViewConfigurationDto { Table = tableType };
        // Descending is false, and the sort column is the name column that also sits at position
        // 0.
        tableViewConfigurationDto.SortStatus = new TableSortStatusDto
        {
            Sortable = IsTableTypeSortable(tableType),
            Descending = false,
            SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleName), cancellationToken)
        };
        tableViewConfigurationDto.InformationConfiguration = new List<TableInformationConfigurationDto>
        {
            new()
            {
                // The valid-to column and the four assignment columns (positions 2 to 6) are
                // created hidden, so a fresh view shows only positions 0 and 1.
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleName), cancellationToken),
                Position = 0,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleValidFrom), cancellationToken),
                Position = 1,
                Visible = true
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleValidTo), cancellationToken),
                Position = 2,
                Visible = false
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleAssignmentDescription),
                    cancellationToken),
                Position = 3,
                Visible = false
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleAssignmentHolidayName),
                    cancellationToken),
                Position = 4,
                Visible = false
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleAssignmentWorkScheduleType),
                    cancellationToken),
                Position = 5,
                Visible = false
            },
            new()
            {
                InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ShiftDistributionModuleAssignmentWorkScheduleName),
                    cancellationToken),
                Position = 6,
                Visible = false
            }
        };

        // Unlike the contract list, no extension columns are added, so this view always has
        // exactly these seven columns.
        return tableViewConfigurationDto;
    }
}
