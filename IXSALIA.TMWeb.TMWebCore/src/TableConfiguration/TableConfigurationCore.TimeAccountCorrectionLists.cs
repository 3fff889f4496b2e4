/*
 * Builds the default table view configurations for four lists of time account corrections: fixed
 * time, holiday, variable time and automatic fixed time. Each private method picks its table type
 * and asks IsTableTypeSortable whether that type may be sorted. It then fills a
 * TableViewConfigurationDto with a descending sort status and five visible columns at positions 0
 * to 4. The sort column and every column get their description from
 * GetTableInformationDescriptionAsync, awaited once per key, one after another, with the caller's
 * cancellation token. In all four lists the sort key is also the key of the column at position 2.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebException.Import;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebTransaction;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
    using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    /// <summary>
    /// Bietet Funktionen zum Abruf von definierten Tabellenansichtskonfigurationen.
    /// </summary>
    public partial class TableConfigurationCore
        : ITableConfigurationCore
    {
        #region Holiday Account

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für Festzeitkonto.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForFixedTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // The table type is kept in a local so that the Table property and the sortability
            // check always use the same value. Adding a further list by copying this method means
            // changing this line and the keys below.
            TableType tableType = TableType.FixedTimeAccountCorrectionList;
            // Object initializer members run in source order, so the six awaits run one after
            // another: first the sort column description, then columns 0 to 4. If any call is
            // cancelled or throws, the method ends before a result exists, so no partly filled
            // configuration is returned.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_FromValue), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // Position decides the column order. It runs 0 to 4 with no gaps, and
                            // every entry is visible, so the default view shows all five columns.
                            // For this list that order is TimeAccountDefinitionId,
                            // AttributValueId, FromValue, TimeUnit, Value.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_TimeAccountDefinitionId), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_AttributValueId), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_FromValue), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_TimeUnit), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_Value), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // The DTO and its column list are created new on each call. The descriptions inside
            // them are whatever GetTableInformationDescriptionAsync returned.
            return result;
        }

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für Urlaubskonto.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForHolidayTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // Holiday corrections use their own table type, so IsTableTypeSortable is asked
            // separately and may answer differently than for the fixed time list.
            TableType tableType = TableType.HolidayTimeAccountCorrectionList;
            // The layout matches the fixed time list: the sort is descending by FromValue, and
            // FromValue also fills column 2. The sort key and the column key are fetched by two
            // separate calls to GetTableInformationDescriptionAsync.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_FromValue), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // Column 1 here is RemarkId, where the fixed time list shows
                            // AttributValueId. Column 4 uses the key
                            // HolidayTimeAccountCorrectionValue, whose name lacks the
                            // HolidayTimeAccountCorrectionList_ prefix that the other keys of this
                            // list carry.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_TimeAccountDefinitionId), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_RemarkId), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_FromValue), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_TimeUnit), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionValue), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // The result is returned as built; nothing here checks that the descriptions came back
            // non-null.
            return result;
        }

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für Saldenkorrekturzeitkonto.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAutoVariableTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // The table type set here is VariableTimeAccountCorrectionList. The Table property of
            // the result carries that value, even though the method name contains AutoVariable.
            TableType tableType = TableType.VariableTimeAccountCorrectionList;
            // The sort is by BookingDateTime with Descending true, so when IsTableTypeSortable
            // allows sorting, the latest booking time comes first. The same key fills column 2.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_BookingDateTime), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // Unlike the two lists above, these columns come from booking data. In
                            // order they are AbsAccountReason, BookingUser, BookingDateTime,
                            // RelValueDate and RelTimeValue, at positions 0 to 4.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_AbsAccountReason), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_BookingUser), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_BookingDateTime), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_RelValueDate), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_RelTimeValue), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // Each call returns a new configuration, so changes a caller makes to this object or
            // its list stay out of later defaults.
            return result;
        }

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für automatische Festzeitkontokorrekturen.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAutoFixedTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // Automatic fixed time corrections have a table type of their own. Their keys use the
            // FixedAccountCorrectionList_ prefix instead of the FixedTimeAccountCorrectionList_
            // prefix of the manual fixed time list.
            TableType tableType = TableType.AutoFixedTimeAccountCorrectionList;
            // The sort is descending by ValueDateTime, and that key is fetched again for column 2.
            // This is the only list of the four whose sort key is a value date and time rather
            // than FromValue or BookingDateTime.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_ValueDateTime), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // The columns are TimeAccountType, TimeAccountAttribut, ValueDateTime,
                            // TimeUnit and Amount, at positions 0 to 4, all visible. Position, not
                            // list order, is what the values state, although here the two agree.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_TimeAccountType), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_TimeAccountAttribut), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_ValueDateTime), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_TimeUnit), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_Amount), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // The result is returned after all six lookups finish. A cancelled token or a failed
            // lookup surfaces here as an exception from the awaited task instead of a
            // configuration.
            return result;
        }

        #endregion Holiday Account
    }
}
