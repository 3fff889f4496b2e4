/*
 * Builds default table settings for a partial class in two ways: hard-coded default view
 * configurations for several staff lists and a trouble-bookings list, and a layered lookup for
 * print configurations. A print configuration is resolved in this order: the user's stored one,
 * then the customer default, then a predefined one per table type. When a stored configuration
 * passes through EnsureTablePrintConfigurationValidityAsync and that call returns true, the
 * configuration is written back. Each view builder awaits GetTableInformationDescriptionAsync once
 * per column, one call after another, and numbers the columns from 0.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        /// <summary>
        /// Default view for the Plus7 trouble-bookings list: six columns, all visible, sorted
        /// ascending by Plus7Time. None of the print lookups below uses this builder, because
        /// GetPredefinedTablePrintConfigurationAsync has no case for this table type.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForPlus7TroubleBookingsListAsync(CancellationToken cancellationToken = default)
        {
            // A single local feeds both Table and IsTableTypeSortable, so the sortable flag is
            // always computed for the same type the configuration is labelled with.
            TableType tableType = TableType.Plus7TroubleBookingsList;
            // Object initializers run in source order, so the sort-key lookup and the six column
            // lookups are awaited one after another, never in parallel; the cancellation token is
            // passed to each call.
            return new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                        new TableInformationDefinitionDto(TableInformationKey.Plus7Time), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Plus7Time is both the sort key and column 0, yet each use awaits its own
                        // lookup, so the two description objects are fetched separately. Position
                        // values 0 to 5 follow the list order.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.Plus7Time), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.CompanyShort), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SalutationText), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.TitleForLetter), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.Plus7LastFirstname), cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.PersonnelRecord), cancellationToken),
                        Position = 5,
                        Visible = true
                    }
                }
            };
        }

        /// <summary>
        /// Returns a user's print configuration for a table type and never returns null itself.
        /// Only the wrapper's TablePrintConfiguration can be null, when no default exists at any
        /// level for that type.
        /// </summary>
        public async Task<UserTablePrintConfigurationDto> GetTablePrintConfigurationAsync(long userId,
            TableType tableType, CancellationToken cancellationToken = default)
        {
            // A null result means the user has no stored print configuration for this table type.
            var tablePrintConfiguration
                = await tableConfigurationDataAccessor.GetTablePrintConfigurationAsync(userId, tableType, cancellationToken);
            if (tablePrintConfiguration is null)
            {
                // The fallback does not touch the user's data.
                // GetDefaultCustomerTablePrintConfigurationAsync may still write a corrected
                // customer default while it runs.
                var defaultTablePrintConfiguration
                    = await GetDefaultCustomerTablePrintConfigurationAsync(tableType, cancellationToken);
                // Null can still come back from the customer-default path. The predefined lookup
                // is then asked directly, and for any type other than StaffList or TimeBalanceList
                // it returns null as well.
                if (defaultTablePrintConfiguration is null)
                {
                    // When this is null too, the wrapper below is built around a null
                    // configuration rather than the method failing.
                    defaultTablePrintConfiguration = await GetPredefinedTablePrintConfigurationAsync(tableType, cancellationToken);
                }

                // The fallback is wrapped with the requesting user's id but is not saved here.
                // Each call repeats the whole fallback chain until the accessor returns a stored
                // configuration for this user.
                tablePrintConfiguration = new UserTablePrintConfigurationDto
                {
                    TablePrintConfiguration = defaultTablePrintConfiguration,
                    UserId = userId
                };
            }
            else if (await EnsureTablePrintConfigurationValidityAsync(tablePrintConfiguration.TablePrintConfiguration, cancellationToken))
            {
                // The check receives only the inner configuration, but the whole wrapper that is
                // returned below is what gets saved when the check returns true. Saving happens
                // only on this branch, never for the fallback wrapper.
                await SaveTablePrintConfigurationOfUserAsync(tablePrintConfiguration, cancellationToken);
            }
            // Either the stored user configuration, possibly saved again just above, or a fresh
            // unsaved wrapper around a default.
            return tablePrintConfiguration;
        }

        /// <summary>
        /// Returns the customer-wide print default for a table type, or the predefined one when
        /// none is stored. The result is null when neither exists.
        /// </summary>
        public async Task<TablePrintConfigurationDto> GetDefaultCustomerTablePrintConfigurationAsync(
            TableType tableType, CancellationToken cancellationToken = default)
        {
            // This accessor call is synchronous and takes no cancellation token, unlike the user
            // lookup above.
            var tableConfiguration = tableConfigurationDataAccessor.GetDefaultTablePrintConfiguration(tableType);
            if (tableConfiguration is null)
            {
                // Without a stored customer default, the predefined configuration is returned as
                // is and nothing is saved.
                return await GetPredefinedTablePrintConfigurationAsync(tableType, cancellationToken);
            }
            else if (await EnsureTablePrintConfigurationValidityAsync(tableConfiguration, cancellationToken))
            {
                // The value returned is whatever SaveDefaultTablePrintConfigurationAsync yields,
                // not the tableConfiguration variable itself.
                return await SaveDefaultTablePrintConfigurationAsync(tableConfiguration, cancellationToken);
            }
            else
            {
                // The check returned false, so the stored default is returned without being
                // written.
                return tableConfiguration;
            }
        }

        /// <summary>
        /// Maps a table type to its hard-coded print configuration. Only two table types have one.
        /// </summary>
        public async Task<TablePrintConfigurationDto> GetPredefinedTablePrintConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            // Adding a print default for another table type means adding a case here; the two
            // lookups above reach predefined configurations only through this switch.
            switch (tableType)
            {
                case TableType.StaffList:
                    // The StaffList print default comes from a builder separate from
                    // GetDefaultTableViewConfigurationForStaffListAsync below, so changing the
                    // view default leaves printing unchanged.
                    return await GetDefaultPrintTableConfigurationForStaffListAsync(cancellationToken);
                case TableType.TimeBalanceList:
                    // TimeBalanceList is the only other table type with a predefined print
                    // configuration.
                    return await GetDefaultPrintTableConfigurationForTimeBalanceListListAsync(cancellationToken);
                default:
                    // Every other table type falls through to null, including
                    // Plus7TroubleBookingsList, ChooseOfStaff and DeactivatedStaffList. Callers
                    // have to handle a null configuration.
                    return null;
            }
        }

        /// <summary>
        /// Get the default table view configuration for 'Personalliste' 
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffListAsync(CancellationToken cancellationToken = default)
        {
            // Sorted ascending by Time, the same key that is shown as column 0.
            TableType tableType = TableType.StaffList;
            return new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                        new TableInformationDefinitionDto(TableInformationKey.Time), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Five columns: Time, LastFirstname and OrganisationUnitShort are visible,
                        // while StaffStaffNumber and the comment column are hidden. The hidden
                        // columns keep positions 3 and 4, so showing them does not reorder the
                        // others.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.Time), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.LastFirstname), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.OrganisationUnitShort), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.StaffStaffNumber), cancellationToken),
                        Position = 3,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.InclusionList_Members_Columns_Comment), cancellationToken),
                        Position = 4,
                        Visible = false
                    }
                }
            };
        }

        /// <summary>
        /// Get the default table view configuration for 'Personalansicht'_'Mitarbeiterwahl'_'Personalliste' 
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForChooseOfStaffAsync(CancellationToken cancellationToken = default)
        {
            // Same sort key as the StaffList default, ascending by Time. Only Table, and therefore
            // the result of IsTableTypeSortable, differs.
            TableType tableType = TableType.ChooseOfStaff;
            return new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                        new TableInformationDefinitionDto(TableInformationKey.Time), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Columns, positions and visibility match the StaffList default exactly,
                        // but they are written out separately, so a change to one list does not
                        // carry over to the other.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.Time), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.LastFirstname), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.OrganisationUnitShort), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.StaffStaffNumber), cancellationToken),
                        Position = 3,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.InclusionList_Members_Columns_Comment), cancellationToken),
                        Position = 4,
                        Visible = false
                    }
                }
            };
        }

        /// <summary>
        /// Get the default table view configuration for 'Personalansicht'_'Mitarbeiterwahl'_'Personalliste'_'inaktiv' 
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForDeactivatedStaffListAsync(CancellationToken cancellationToken = default)
        {
            // Sorted ascending by Time, like the other staff lists.
            TableType tableType = TableType.DeactivatedStaffList;
            return new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                        new TableInformationDefinitionDto(TableInformationKey.Time), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The same five columns as the other staff lists, but here all of them are
                        // visible, including StaffStaffNumber and the comment column at positions
                        // 3 and 4.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.Time), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.LastFirstname), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.OrganisationUnitShort), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.StaffStaffNumber), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.InclusionList_Members_Columns_Comment), cancellationToken),
                        Position = 4,
                        Visible = true
                    }
                }
            };
        }
    }
}
