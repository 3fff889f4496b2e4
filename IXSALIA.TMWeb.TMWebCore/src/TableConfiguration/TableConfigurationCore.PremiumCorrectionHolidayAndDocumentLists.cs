/*
 * Builds the default column layouts for four list tables: the premium time-account correction
 * list, the auto-included overtime time-account correction list, the holiday date list and the
 * user documents list. Each private method fills a new TableViewConfigurationDto with its table
 * type, a sort status and an ordered list of column entries. The sortable flag comes from
 * IsTableTypeSortable, and every column description, including the sort column, is resolved
 * through GetTableInformationDescriptionAsync. Lookups are awaited one after another in source
 * order with ConfigureAwait(false), and the cancellation token goes to each of them. The methods
 * share no state, and each call returns a newly built object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;

using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;

using IXSALIA.TMWeb.TMWebModel.TableConfiguration;


using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        #region Table View Configurations

        #region Single Wage List

        /// <summary>
        /// Builds the default view for the premium time-account correction list: seven visible
        /// columns, sorted descending by period start. The token defaults to
        /// CancellationToken.None, so a caller that omits it gets lookups that this parameter can
        /// never cancel.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForPremiumTimeAccountCorrectionListAsync(
            CancellationToken cancellationToken = default
        )
        {
            // Kept in a local so the same table type feeds both the Table property and the
            // IsTableTypeSortable check; changing it here changes both together.
            var tableType = TableType.PremiumTimeAccountCorrectionList;
            // Inside this object initializer the awaits run strictly in the order written: the
            // sort column lookup first, then the seven column lookups from position 0 to 6. If any
            // lookup throws or is cancelled, the whole method fails and no partly filled
            // configuration is returned.
            var configuration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = true,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementListPeriodStart),
                            cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Position values run 0 to 6 with no gaps and match the list order. A
                        // column inserted in the middle needs the following Position values
                        // shifted by one so that list order and Position stay in step. Period
                        // start sits at position 2 and is also the sort column above, but each use
                        // comes from its own lookup call.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementListEmployeeName),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementListAssignmentNameExternal),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementListPeriodStart),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementListPeriodEnd),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementCorrectionTypeDynamic),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementCorrectionTypeAbsolute),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageyearsupplementListMarkupIncluded),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 6,
                        Visible = true
                    }
                }
            };

            // A new configuration is created on every call and nothing is cached here, so changes
            // a caller makes to the returned object do not carry over into later calls.
            return configuration;
        }

        #endregion Single Wage List

        #region Single Wage List

        /// <summary>
        /// Builds the default view for the auto-included overtime time-account correction list:
        /// five visible columns sorted descending by period start. It uses the keys prefixed
        /// Singlewageoneyearoldersupplement, not the Singlewageyearsupplement keys of the premium
        /// list.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAutoIncludedOvertimeTimeAccountCorrectionListAsync(
            CancellationToken cancellationToken = default
        )
        {
            // Same local pattern as the premium list: one value drives both Table and the sortable
            // check.
            var tableType = TableType.AutoIncludedOvertimeTimeAccountCorrectionList;
            // Same shape as the premium list, but with five columns: the last one is the
            // granted-overtime key, and there are no correction-type or markup columns. The awaits
            // again run one by one: the sort column, then positions 0 to 4.
            var configuration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = true,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageoneyearoldersupplementListPeriodStart),
                            cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The assignment column at position 1 uses the AssignmentName key, whereas
                        // the premium list uses AssignmentNameExternal at the same position. A new
                        // column should take Position 5 so the numbers stay contiguous.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageoneyearoldersupplementListEmployeeName),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageoneyearoldersupplementListAssignmentName),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageoneyearoldersupplementListPeriodStart),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageoneyearoldersupplementListPeriodEnd),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.SinglewageoneyearoldersupplementGrantedOvertime),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 4,
                        Visible = true
                    }
                }
            };

            // A new object per call, built the same way as the premium list.
            return configuration;
        }

        #endregion Single Wage List

        #region Holiday List

        /// <summary>
        /// Builds the default view for the holiday date list: three visible columns, weekday, name
        /// and date, sorted by date. As in the other methods, the token defaults to
        /// CancellationToken.None.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForHolidayListAsync(
            CancellationToken cancellationToken = default
        )
        {
            // Local table type, used for both Table and IsTableTypeSortable.
            var tableType = TableType.HolidayDateList;
            // Descending is false here, unlike the other three tables, so the default order is
            // ascending by holiday date: a holiday earlier in the year is listed before a later
            // one.
            var configuration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.HolidayDate),
                            cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The weekday column comes first at position 0, and the date column, which
                        // is also the sort column, comes last at position 2. The date description
                        // is fetched twice, once for the sort status and once for this list.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.HolidayListWeekday),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.HolidayName),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.HolidayDate),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 2,
                        Visible = true
                    }
                }
            };

            // A newly built configuration with three entries, all visible.
            return configuration;
        }

        #endregion Holiday List

        #region User Documents List

        /// <summary>
        /// Builds the default view for the user documents list: five columns, three of them
        /// visible, sorted descending by the description column.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForUserDocumentsListAsync(
            CancellationToken cancellationToken = default
        )
        {
            // Local table type, used for both Table and IsTableTypeSortable.
            var tableType = TableType.UserDocumentsList;
            // The sort column is the description key, whose enum member is spelled
            // UserDocumentstListDescription. Descending is true, as in the two correction lists.
            // The sort lookup runs before any of the column lookups.
            var configuration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = true,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.UserDocumentstListDescription),
                            cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The columns at positions 3 and 4 (last edited by, file size) are
                        // included with Visible set to false. They belong to the default layout
                        // and keep their place in the order, but they are hidden, so of the five
                        // entries built here only positions 0 to 2 show. The name column leads at
                        // position 0.
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.UserDocumentsName),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.UserDocumentstListDescription),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.UserDocumentstListLastEditedOnClerk),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.UserDocumentstListLastEditedBy),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 3,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.UserDocumentsFileSize),
                            cancellationToken).ConfigureAwait(continueOnCapturedContext: false),
                        Position = 4,
                        Visible = false
                    }
                }
            };

            // Returns the five-entry configuration; the two hidden columns are still in
            // InformationConfiguration.
            return configuration;
        }

        #endregion User Documents List

        #endregion Table View Configurations
    }
}
