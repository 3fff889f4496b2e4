/*
 * Builds the factory-default table layouts for five list views: assigned users of a role, premium
 * regulations, premium definitions, premium definition selection and error history. Each private
 * method fills a TableViewConfigurationDto for one TableType, taking sortability from
 * IsTableTypeSortable and fetching every column description through
 * GetTableInformationDescriptionAsync with the caller's cancellation token. The awaits inside the
 * object initializers run one after another in source order: first the sort column, then each
 * column in list order. If any lookup throws, including because of cancellation, the exception
 * propagates and no partial configuration is returned.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration {
    public partial class TableConfigurationCore : ITableConfigurationCore {
        /// <summary>
        /// Default layout for the assigned-users-of-role list: four visible columns, sorted
        /// ascending by Name, which is also the first column at position 0.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAssignedUsersOfRoleListAsync(CancellationToken cancellationToken = default) {
            // The same tableType value sets Table and is passed to IsTableTypeSortable, so the
            // DTO's type and its sortability check cannot disagree.
            var tableType = TableType.AssignedUsersOfRoleList;
            
            // Descending is fixed to false, so every default in this file starts in ascending
            // order whatever Sortable turns out to be.
            var result = new TableViewConfigurationDto {
                Table = tableType,
                SortStatus = new TableSortStatusDto {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Name), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto> {
                    new() {
                            // The Name column gets its own description lookup, separate from the
                            // one for the sort column above, so a lookup for a key is made twice
                            // when it is both sorted and listed.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Name), cancellationToken),
                            Position = 0,
                            Visible = true
                    },
                    new() {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Additionalinformation), cancellationToken),
                            Position = 1,
                            Visible = true
                    },
                    new() {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Status), cancellationToken),
                            Position = 2,
                            Visible = true
                    },
                    new() {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Begin), cancellationToken),
                            Position = 3,
                            Visible = true
                    },
                }
            };

            // Positions 0 to 3 are written by hand and follow list order, so inserting a column in
            // the middle means renumbering every entry after it.
            return result;
        }
        
        
        /// <summary>
        /// Default layout for the premium regulation list, sorted ascending by WheelDescription,
        /// which is also the first column.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForPremiumRegulationListAsync(CancellationToken cancellationToken = default) {
            // Unlike the other lists in this file, this one hides some columns in its default.
            var tableType = TableType.PremiumRegulationList;
            
            // All four columns are configured, but only positions 0 and 1 are visible at first.
            var result = new TableViewConfigurationDto {
                Table = tableType,
                SortStatus = new TableSortStatusDto {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WheelDescription), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto> {
                    new() {
                        // WheelDescription and WheelUID are the two visible columns, at positions
                        // 0 and 1.
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WheelDescription), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WheelUID), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ProgramNumber), cancellationToken),
                        Position = 2,
                        Visible = false
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PartNumber), cancellationToken),
                        Position = 3,
                        Visible = false
                    },
                }
            };

            // ProgramNumber and PartNumber stay in the list with Visible false, so they keep
            // positions 2 and 3 and can be shown without a new entry.
            return result;
        }
        
        /// <summary>
        /// Default layout for the premium definition list: five visible columns, sorted by
        /// ScrewDriverUID.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForPremiumDefinitionListAsync(CancellationToken cancellationToken = default) {
            // The sort key ScrewDriverUID sits at position 1, not 0. The default table is
            // therefore ordered by the second column, not by the leftmost one.
            var tableType = TableType.PremiumDefinitionList;
            
            // The sort column lookup runs before any column lookup because initializer members are
            // evaluated in the order they are written.
            var result = new TableViewConfigurationDto {
                Table = tableType,
                SortStatus = new TableSortStatusDto {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverUID), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto> {
                
                    new() {
                        // ScrewDriverProgramNumber is placed first. The sequence is program
                        // number, UID, status, ScrewCount, then ScrewDriverDescription at position
                        // 4.
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverProgramNumber), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverUID), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverStatus), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewCount), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverDescription), cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                }
            };

            // Returns a list of five columns. The selection variant below repeats the first four
            // of them exactly.
            return result;
        }
        
        
         /// <summary>
         /// Default layout for the premium definition selection list, with the same sort key and
         /// column order as the premium definition list but without ScrewDriverDescription.
         /// </summary>
         private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForSelectPremiumDefinitionListAsync(CancellationToken cancellationToken = default) {
            // A separate TableType lets IsTableTypeSortable answer for the selection list on its
            // own terms, even though its columns match the premium definition list.
            var tableType = TableType.SelectPremiumDefinitionList;
            
            // Like the premium definition default, this one sorts ascending by ScrewDriverUID,
            // shown at position 1.
            var result = new TableViewConfigurationDto {
                Table = tableType,
                SortStatus = new TableSortStatusDto {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverUID), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto> {
                
                    new() {
                        // These entries are copies of positions 0 to 3 from the premium definition
                        // method, so a change to shared columns must be made in both places to
                        // keep the two lists alike.
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverProgramNumber), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverUID), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewDriverStatus), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ScrewCount), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                }
            };

            // Returns four visible columns. With no description column, positions end at 3.
            return result;
        }
        
        
        
        
        /// <summary>
        /// Default layout for the error history list: three visible columns, sorted ascending by
        /// Date.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForErrorHistoryListAsync(CancellationToken cancellationToken = default) {
            // The sort column here is the last column instead of the first: Date is at position 2.
            var tableType = TableType.ErrorHistoryList;
            
            // Because Descending is false, the oldest dated entries come first in the default
            // view.
            var result = new TableViewConfigurationDto {
                Table = tableType,
                SortStatus = new TableSortStatusDto {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Date), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto> {
                    new() {
                        // BarcodeContent is at position 0, CreatorShortName at 1 and Date at 2,
                        // all visible.
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BarcodeContent), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreatorShortName), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new() {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.Date), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                }
            };

            // Returns the three-column layout. Its sort key is one of the listed columns, so the
            // sorted column is always visible in this default.
            return result;
        }
    }
}
