/*
 * Builds the default column layouts for two tables, one tagged TableType.PairTimeBookingList and
 * one tagged TableType.ChangeHistoryOfBookings, as TableViewConfigurationDto objects. Each method
 * fixes the table type, asks IsTableTypeSortable whether that type can be sorted, picks a default
 * sort column and direction, and lists every column with a position and a visibility flag. Every
 * column's description is resolved through GetTableInformationDescriptionAsync from a
 * TableInformationDefinitionDto wrapping one TableInformationKey, and the same cancellation token
 * is handed to each lookup. The lookups are awaited one after another, in the order they appear,
 * and neither method reads or writes any state of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        #region GetDefaultTableViewConfigurationForBookingCompletionListAsync

        /// <summary>
        /// Returns the default layout tagged TableType.PairTimeBookingList: thirteen columns at
        /// positions 0 to 12, sorted ascending by the project description column. The result is
        /// built in one object initializer, so it is only returned once every one of the fourteen
        /// awaited description lookups has completed. The first of these fills the sort column and
        /// the other thirteen fill the column entries. If any lookup throws, no partial
        /// configuration is returned.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForBookingCompletionListAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The table type is held in a local because it is used twice: as the Table of the
            // result and as the argument to IsTableTypeSortable. Keeping both uses on one variable
            // keeps the sortable flag tied to the same table the configuration describes.
            var table = TableType.PairTimeBookingList;

            // The sort column is the MakeBookableProjectDescription key, which is also the column
            // at position 0. Its description comes from its own lookup, separate from the one for
            // the column entry. Descending is false, so this list opens in ascending order of that
            // column. The sort column and direction are set whatever IsTableTypeSortable returns.
            var result = new TableViewConfigurationDto
            {
                Table = table,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(table),
                    Descending = false,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.MakeBookableProjectDescription), cancellationToken: cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions follow list order with no gaps, 0 to 12. Only positions 0, 1,
                        // 2, 5 and 8 are marked visible: project, patient, start date, booking
                        // type and the whole-day flag. The other eight columns, such as duration,
                        // begin, information, description, the two visibility fields and the
                        // person min/max counts, are still listed but hidden. Changing a column
                        // means keeping the Position values unique and contiguous by hand, because
                        // nothing here checks them.
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.MakeBookableProjectDescription), cancellationToken: cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.MakeBookablePatientDescription), cancellationToken: cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StartDate), cancellationToken: cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingDuration), cancellationToken: cancellationToken),
                        Position = 3,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingBegin), cancellationToken: cancellationToken),
                        Position = 4,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingType), cancellationToken: cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingInformation), cancellationToken: cancellationToken),
                        Position = 6,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingDescription), cancellationToken: cancellationToken),
                        Position = 7,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingIsWholeDay), cancellationToken: cancellationToken),
                        Position = 8,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingVisibility), cancellationToken: cancellationToken),
                        Position = 9,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingRemarkVisibility), cancellationToken: cancellationToken),
                        Position = 10,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingPersonMaxCount), cancellationToken: cancellationToken),
                        Position = 11,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BookingPersonMinCount), cancellationToken: cancellationToken),
                        Position = 12,
                        Visible = false
                    }
                }
            };

            // The returned configuration is built new on every call. Callers that change it do not
            // affect the defaults produced by later calls.
            return result;
        }

        #endregion

        #region GetDefaultTableViewConfigurationForChangeHistoryOfBookingsAsync

        /// <summary>
        /// Returns the default layout for TableType.ChangeHistoryOfBookings: sixteen columns at
        /// positions 0 to 15, sorted descending by the last change date column. It follows the same
        /// pattern as the method above, with seventeen awaited description lookups. The first fills
        /// the sort column and the remaining sixteen fill the column entries, each carrying the
        /// caller's cancellation token.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForChangeHistoryOfBookingsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // As above, the local keeps the Table value and the IsTableTypeSortable argument the
            // same.
            var table = TableType.ChangeHistoryOfBookings;

            // Descending is true here, unlike the booking completion default. The sort column is
            // ChangeHistoryAuditFieldLastChangeDate, which is also the first column. Its
            // description is fetched by a separate lookup from the one used for that column's
            // entry.
            var result = new TableViewConfigurationDto
            {
                Table = table,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(table),
                    Descending = true,
                    SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastChangeDate), cancellationToken: cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions 0 through 8 are visible: last change date, last user name,
                        // change type, user name and role. These are followed by last date
                        // modified, last client, last user IP and first change date. Positions 9
                        // through 14 are hidden: last user role, the two time zone fields, the UTC
                        // modified date, the created date and the cancelled date. Position 15,
                        // ChangeHistoryChanges, is visible again and sits last. That gives ten
                        // visible and six hidden columns. As in the other method, positions must
                        // stay unique and match list order when entries are added or moved.
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastChangeDate), cancellationToken: cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastUserName), cancellationToken: cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryChangeType), cancellationToken: cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryUserName), cancellationToken: cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryUserRole), cancellationToken: cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastDateModified), cancellationToken: cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastClient), cancellationToken: cancellationToken),
                        Position = 6,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastUserIP), cancellationToken: cancellationToken),
                        Position = 7,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldFirstChangeDate), cancellationToken: cancellationToken),
                        Position = 8,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastUserRole), cancellationToken: cancellationToken),
                        Position = 9,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastDatabaseTimeZone), cancellationToken: cancellationToken),
                        Position = 10,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastClientTimeZone), cancellationToken: cancellationToken),
                        Position = 11,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastDateModifiedUtc), cancellationToken: cancellationToken),
                        Position = 12,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastDateCreated), cancellationToken: cancellationToken),
                        Position = 13,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAuditFieldLastDateCancelled), cancellationToken: cancellationToken),
                        Position = 14,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryChanges), cancellationToken: cancellationToken),
                        Position = 15,
                        Visible = true
                    }
                }
            };

            // Like the booking completion default, a fresh instance is returned on each call, so
            // changes to it stay with that caller.
            return result;
        }

        #endregion
    }
}
