/*
 * Builds the default column layouts for two change-history tables, one for absence causes and one
 * for staff absences, as part of the partial TableConfigurationCore class. Each private method
 * creates a fresh TableViewConfigurationDto that is sorted descending by the ValidFrom column.
 * Each column's description comes from an awaited GetTableInformationDescriptionAsync call, with
 * the cancellation token passed along. The two layouts share their first three columns, ValidFrom,
 * ValidTo and ChangeHistoryWho, at positions 0 to 2 and differ after that. Nothing is cached, so
 * every call performs all the description lookups again and returns a new object.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    /// <summary>
    ///     Service for managing table configurations.
    /// </summary>
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        #region private methods

        #region change history of absence causes

        /// <summary>
        ///     Gets the default view configuration for the change history of absence causes.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForChangeHistoryOfAbsenceCausesAsync(
            CancellationToken cancellationToken = default)
        {
            // The table type is a const, so the same value sets the Table property and is passed
            // to IsTableTypeSortable; changing it here updates both together.
            const TableType relatedTable = TableType.ChangeHistoryOfAbsenceCauses;
            // The initializer runs its awaits one at a time in source order: first the sort
            // column's description, then each column in list order, so nothing is looked up in
            // parallel. If any lookup throws or is cancelled, the exception leaves this method and
            // no partial configuration is returned. Whether the table can actually be sorted
            // depends on IsTableTypeSortable, but Descending and the ValidFrom sort column are
            // always set, so the newest ValidFrom rows come first whenever sorting applies.
            var defaultTableConfiguration = new TableViewConfigurationDto
            {
                Table = relatedTable,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(relatedTable),
                    Descending = true,
                    SortedTableInformation =
                        await this.GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.ValidFrom), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The sort column is looked up separately from this first column entry, so
                        // ValidFrom is requested twice for this layout. The two DTOs only refer to
                        // the same column through the key they were built from. Positions in this
                        // list run from 0 to 8 in the same order as the entries, and every column
                        // starts out visible. For example, ChangeHistoryWho is the third entry and
                        // has Position 2. If you insert a column between existing ones, renumber
                        // every later entry so that the positions stay unique and match the list
                        // order.
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ValidFrom), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ValidTo), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryWho),
                                cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.OldAdDesignation),
                                cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.NewAdDesignation),
                                cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.OldIdmDesignation),
                                cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.NewIdmDesignation),
                                cancellationToken),
                        Position = 6,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.OldAdCalculationDesignation),
                                cancellationToken),
                        Position = 7,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.NewAdCalculationDesignation),
                                cancellationToken),
                        Position = 8,
                        Visible = true
                    }
                }
            };

            // The returned object is built fresh on every call, so a caller can change its sort
            // status or columns without affecting later defaults.
            return defaultTableConfiguration;
        }

        #endregion

        #region change history of staff absences

        /// <summary>
        ///     Gets the default view configuration for the change history of staff absences.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForChangeHistoryOfStaffAbsencesAsync(
            CancellationToken cancellationToken = default)
        {
            // This constant plays the same role as in the absence-cause method: it sets Table and
            // is the argument to IsTableTypeSortable, so both stay consistent when the type
            // changes.
            const TableType relatedTable = TableType.ChangeHistoryOfStaffAbsences;
            // The structure and evaluation order match the absence-cause layout. The sort
            // description is fetched first, then the thirteen column descriptions one after
            // another. The sort is again descending on ValidFrom, with sortability taken from
            // IsTableTypeSortable. Because every lookup receives the same token, cancelling it can
            // stop the build partway through, and in that case the exception propagates instead of
            // a partial layout being returned.
            var defaultTableConfiguration = new TableViewConfigurationDto
            {
                Table = relatedTable,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(relatedTable),
                    Descending = true,
                    SortedTableInformation =
                        await this.GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.ValidFrom), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The first three columns match the absence-cause layout exactly:
                        // ValidFrom, ValidTo and ChangeHistoryWho at positions 0, 1 and 2. After
                        // them come the absence-specific columns: first and last day of absence,
                        // hours from and to, reference number, minute, last comment, absence type
                        // number, absence cause and additional info text. These fill positions 3
                        // through 12, so the last entry's Position of 12 equals the list count of
                        // 13 minus one. Every column is visible by default. Adding or removing an
                        // entry requires adjusting the positions of the entries after it, to keep
                        // the sequence contiguous and in list order.
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ValidFrom), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ValidTo), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryWho),
                                cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAbsencesFirstDayOfAbsence),
                                cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ChangeHistoryAbsencesLastDayOfAbsence),
                                cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.AbsenceHoursFrom),
                                cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.AbsenceHoursTo),
                                cancellationToken),
                        Position = 6,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.ReferenceNumber),
                                cancellationToken),
                        Position = 7,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.AbsenceMinute),
                                cancellationToken),
                        Position = 8,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.LastComment), cancellationToken),
                        Position = 9,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.AbsenceTypeNo), cancellationToken),
                        Position = 10,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.AbsenceCause), cancellationToken),
                        Position = 11,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription =
                            await this.GetTableInformationDescriptionAsync(
                                new TableInformationDefinitionDto(TableInformationKey.AdditionalInfoText),
                                cancellationToken),
                        Position = 12,
                        Visible = true
                    }
                }
            };

            // As in the other method, the result is a new instance on every call, and no
            // description lookup is shared with the absence-cause layout.
            return defaultTableConfiguration;
        }

        #endregion

        #endregion
    }
}
