/*
 * Builds the default column layout and sort settings for nine payroll-export table types, and
 * reports which of those types can be sorted and which column keys each default layout uses. The
 * public async entry point switches on the table type and hands off to one private builder per
 * type. Each builder asks the injected table configuration data accessor for a description of each
 * column key, in column order, and wraps the results in a new configuration object. The
 * sortability check and the key lists are plain switches over the same nine types and must stay in
 * step with the builders. Any other type, and every call to the two extension methods, ends in a
 * not-supported exception.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core
{
    /// <summary>
    /// Holds no state besides the data accessor, so calls do not affect one another. Every call to
    /// the predefined-configuration method creates a new TableViewConfigurationDto and a new column
    /// list, so a caller may change the result without changing what later calls return.
    /// </summary>
    public class TableConfigurationCoreForPayrollSystemExportDistributionModule : ITableConfigurationCoreForPayrollSystemExportDistributionModuleBase
    {
        /// <summary>
        /// The only dependency. It is used solely to turn a TableInformationKey, wrapped in a
        /// TableInformationDefinitionDto, into the description object stored in sort settings and
        /// columns. The sortability check and the key lists never use it.
        /// </summary>
        private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="tableConfigurationDataAccessor">the <see cref="ITableConfigurationDataAccessor"/> to use</param>
        public TableConfigurationCoreForPayrollSystemExportDistributionModule(
            ITableConfigurationDataAccessor tableConfigurationDataAccessor
        )
        {
            // Stored as given with no null check. A null accessor is not detected here and only
            // fails later, with a NullReferenceException, the first time a builder tries to fetch
            // a description.
            this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
        }

        /// <summary>
        /// Gets the default table view configuration for defined <see cref="TableType"/> 
        /// control
        /// </summary>
        /// <param name="tableType">the type to get the corresponding default view configuration</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>the required default table view configuration; if an unknown table type throw exception</returns>
        /// <exception cref="TableConfigurationTableTypeIsNotSupportedException">if an unknown table type : <paramref name="tableType"/></exception>
        public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            // Each supported case awaits the builder for that type, and each builder hard-codes
            // the same type in its result's Table property. When adding a type, add a case here, a
            // builder, a case in IsTableTypeSortable and a case in GetPossibleInformationKeys.
            // Otherwise the builder's own sortability lookup or the key list will throw for it.
            switch (tableType)
            {
                // Day and time-span wage type lists share the same three-column layout but use
                // separate builders, so each can be changed without affecting the other.
                case TableType.DayWageTypeList:
                    return await this.GetDefaultTableViewConfigurationForDayWageTypeListAsync(cancellationToken);

                case TableType.TimeSpanWageTypeList:
                    return await this.GetDefaultTableViewConfigurationForTimeSpanWageTypeListAsync(cancellationToken);

                // Assigned wage type lists keep only the Sortable and Name columns of the plain
                // wage type lists. Number is omitted.
                case TableType.AssignedDayWageTypesOfExportDefinitionList:
                    return await this.GetDefaultTableViewConfigurationForAssignedDayWageTypeInExportDefinitionListAsync(cancellationToken);

                case TableType.AssignedTimeSpanWageTypesOfExportDefinitionList:
                    return await this.GetDefaultTableViewConfigurationForAssignedTimeSpanWageTypeInExportDefinitionListAsync(cancellationToken);

                // Both export definition list types use the ExportDefinition-specific keys rather
                // than the plain PayrollSystemExport keys used by the wage type lists.
                case TableType.ExportDefinitionList:
                    return await this.GetDefaultTableViewConfigurationForExportDefinitionListAsync(cancellationToken);

                case TableType.SelectableExportDefinitionList:
                    return await this.GetDefaultTableViewConfigurationForSelectableExportDefinitionListAsync(cancellationToken);

                // The three staff lists with deviant staff numbers differ only in the key of their
                // last column, Dalug, Lodas or Lexware.
                case TableType.StaffWithDeviantStaffNumbersForDalugList:
                    return await this.GetDefaultTableViewConfigurationForStaffWithDeviantStaffNumbersForDalugListAsync(cancellationToken);
                    
                case TableType.StaffWithDeviantStaffNumbersForLodasList:
                    return await this.GetDefaultTableViewConfigurationForStaffWithDeviantStaffNumbersForLodasListAsync(cancellationToken);

                case TableType.StaffWithDeviantStaffNumbersForLexwareList:
                    return await this.GetDefaultTableViewConfigurationForStaffWithDeviantStaffNumbersForLexwareListAsync(cancellationToken);

                // Reached by any TableType value not listed above, including other enum members
                // and out-of-range integers cast to the enum. Because this method is async, the
                // exception raised by the helper is stored in the returned Task and surfaces when
                // the caller awaits it, not at the moment of the call.
                default:
                    throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// Builds the default layout for the day wage type list. Sortable comes from
        /// IsTableTypeSortable and is true, sorting is ascending, and the sort column is the
        /// PayrollSystemExportSortable description. There are three visible columns: Sortable at
        /// position 0, Name at 1 and Number at 2. The default parameter value is never used,
        /// because the dispatcher always passes the token.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForDayWageTypeListAsync(CancellationToken cancellationToken = default)
        {
            // One local feeds both the Table property and the sortability lookup, so the stored
            // type and the Sortable flag always refer to the same table type.
            var tableType = TableType.DayWageTypeList;
            // The awaits inside the object initializer run one after another in textual order: the
            // sort column description first, then columns 0, 1 and 2. That is four accessor calls
            // in total. If any call throws or is cancelled through the token, the method stops
            // there and returns no partial configuration. This class never checks the token
            // itself.
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        // Column 0 uses the same key as the sort column but is fetched by its own
                        // accessor call. The sort description and the column description therefore
                        // come from two separate calls.
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportName), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportNumber), cancellationToken),
                        Position = 2,
                        Visible = true
                    }
                }
            };

            // Positions 0 to 2 match the order returned by GetPossibleInformationKeys for this
            // type. Keep them aligned when reordering columns.
            return newTableViewConfig;
        }

        /// <summary>
        /// Same layout as the day wage type list: sortable, ascending, sorted by
        /// PayrollSystemExportSortable, with Sortable, Name and Number columns at positions 0, 1
        /// and 2. Only the Table value differs.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForTimeSpanWageTypeListAsync(CancellationToken cancellationToken = default)
        {
            // Also drives the sortability lookup, which returns true for this type.
            var tableType = TableType.TimeSpanWageTypeList;
            // Evaluated in order: one accessor call for the sort column, then one per column, four
            // calls in all, each receiving the caller's cancellation token.
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportName), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportNumber), cancellationToken),
                        Position = 2,
                        Visible = true
                    }
                }
            };

            // Columns 0 to 2 correspond to the three keys GetPossibleInformationKeys lists for
            // TimeSpanWageTypeList.
            return newTableViewConfig;
        }

        /// <summary>
        /// Default layout for wage types assigned to an export definition. It is sortable,
        /// ascending and sorted by PayrollSystemExportSortable, with two visible columns: Sortable
        /// at 0 and Name at 1. This means three accessor calls, one for the sort column and two for
        /// the columns.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAssignedDayWageTypeInExportDefinitionListAsync(CancellationToken cancellationToken = default)
        {
            // IsTableTypeSortable returns true for this type, so Sortable is set to true.
            var tableType = TableType.AssignedDayWageTypesOfExportDefinitionList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        // Position 0 repeats the sort key through a separate accessor call, as in
                        // every builder in this class.
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportName), cancellationToken),
                        Position = 1,
                        Visible = true
                    }
                }
            };

            // Two columns, matching the two keys GetPossibleInformationKeys returns for
            // AssignedDayWageTypesOfExportDefinitionList.
            return newTableViewConfig;
        }

        /// <summary>
        /// Same two-column layout as the assigned day wage type list, Sortable at 0 and Name at 1,
        /// differing only in the Table value.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAssignedTimeSpanWageTypeInExportDefinitionListAsync(CancellationToken cancellationToken = default)
        {
            // Sortability lookup for this type returns true.
            var tableType = TableType.AssignedTimeSpanWageTypesOfExportDefinitionList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportSortable), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportName), cancellationToken),
                        Position = 1,
                        Visible = true
                    }
                }
            };

            // Columns match the key list for AssignedTimeSpanWageTypesOfExportDefinitionList in
            // the same order.
            return newTableViewConfig;
        }

        /// <summary>
        /// Default layout for the export definition list. It is sortable and ascending, and both
        /// the sort column and column 0 use PayrollSystemExportExportDefinitionSortable, with
        /// PayrollSystemExportExportDefinitionName at position 1. That is three accessor calls.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForExportDefinitionListAsync(CancellationToken cancellationToken = default)
        {
            // IsTableTypeSortable returns true for ExportDefinitionList.
            var tableType = TableType.ExportDefinitionList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportExportDefinitionSortable), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        // The sort key is fetched again for column 0 by a separate call.
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportExportDefinitionSortable), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportExportDefinitionName), cancellationToken),
                        Position = 1,
                        Visible = true
                    }
                }
            };

            // Two columns in the order that GetPossibleInformationKeys lists for
            // ExportDefinitionList.
            return newTableViewConfig;
        }

        /// <summary>
        /// Same layout as the export definition list, with the ExportDefinition Sortable column at
        /// 0 and Name at 1. It differs only in the Table value.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForSelectableExportDefinitionListAsync(CancellationToken cancellationToken = default)
        {
            // Sortability lookup for SelectableExportDefinitionList returns true.
            var tableType = TableType.SelectableExportDefinitionList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportExportDefinitionSortable), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportExportDefinitionSortable), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportExportDefinitionName), cancellationToken),
                        Position = 1,
                        Visible = true
                    }
                }
            };

            // Columns match the key list for this type in the same order.
            return newTableViewConfig;
        }

        /// <summary>
        /// Default layout for staff with deviant staff numbers, Dalug variant. It has four visible
        /// columns: personnel master data at 0, forename at 1, surname at 2 and the Dalug deviant
        /// staff number at 3. That is five accessor calls including the sort column.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffWithDeviantStaffNumbersForDalugListAsync(CancellationToken cancellationToken = default)
        {
            // IsTableTypeSortable returns false here, so Sortable is false, yet Descending and
            // SortedTableInformation are still filled in below.
            var tableType = TableType.StaffWithDeviantStaffNumbersForDalugList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        // The personnel master data key serves both as the sort column and as
                        // column 0, each fetched by its own call.
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberForename), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberSurname), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberDeviantStaffNumberForDalug), cancellationToken),
                        Position = 3,
                        Visible = true
                    }
                }
            };

            // Four columns whose order matches the Dalug key list in GetPossibleInformationKeys.
            return newTableViewConfig;
        }

        /// <summary>
        /// Lodas variant of the staff layout. It is identical to the Dalug builder except that
        /// column 3 uses StaffWithDeviantStaffNumberDeviantStaffNumberForLodas and Table is the
        /// Lodas list type.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffWithDeviantStaffNumbersForLodasListAsync(CancellationToken cancellationToken = default)
        {
            // Not sortable, according to IsTableTypeSortable, though a sort column description is
            // still set.
            var tableType = TableType.StaffWithDeviantStaffNumbersForLodasList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberForename), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberSurname), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberDeviantStaffNumberForLodas), cancellationToken),
                        Position = 3,
                        Visible = true
                    }
                }
            };

            // Column order matches the Lodas key list: personnel master data, forename, surname,
            // Lodas number.
            return newTableViewConfig;
        }

        /// <summary>
        /// Lexware variant of the staff layout. It matches the Dalug and Lodas builders except that
        /// column 3 uses StaffWithDeviantStaffNumberDeviantStaffNumberForLexware and Table is the
        /// Lexware list type.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffWithDeviantStaffNumbersForLexwareListAsync(CancellationToken cancellationToken = default)
        {
            // Not sortable, like the other two staff lists.
            var tableType = TableType.StaffWithDeviantStaffNumbersForLexwareList;
            TableViewConfigurationDto newTableViewConfig = new TableViewConfigurationDto()
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = this.IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>()
                {
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberForename), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberSurname), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto()
                    {
                        InformationDescription = await this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffWithDeviantStaffNumberDeviantStaffNumberForLexware), cancellationToken),
                        Position = 3,
                        Visible = true
                    }
                }
            };

            // Column order matches the Lexware key list: personnel master data, forename, surname,
            // Lexware number.
            return newTableViewConfig;
        }

        /// <summary>
        /// Determines if table type with <paramref name="tableType"/> can sort
        /// </summary>
        /// <param name="tableType">the type to check for sorting possibility</param>
        /// <returns>true if table is sortable; else false</returns>
        /// <exception cref="TableConfigurationTableTypeIsNotSupportedException">if an unknown table type : <paramref name="tableType"/></exception>
        public bool IsTableTypeSortable(TableType tableType)
        {
            // Called by every builder above while it fills SortStatus, as well as by outside
            // callers. Because it throws for unlisted types, a builder added for a new type fails
            // until that type gets a case here.
            switch (tableType)
            {
                case TableType.DayWageTypeList:
                case TableType.TimeSpanWageTypeList:
                case TableType.AssignedDayWageTypesOfExportDefinitionList:
                case TableType.AssignedTimeSpanWageTypesOfExportDefinitionList:
                case TableType.ExportDefinitionList:
                case TableType.SelectableExportDefinitionList:
                    // The six wage type and export definition list types are sortable.
                    return true;

                case TableType.StaffWithDeviantStaffNumbersForDalugList:
                case TableType.StaffWithDeviantStaffNumbersForLodasList:
                case TableType.StaffWithDeviantStaffNumbersForLexwareList:
                    // The three staff lists with deviant staff numbers are not sortable. Their
                    // builders still set a sort column and ascending order.
                    return false;

                // Unlike the async entry point, this method is synchronous, so an unsupported type
                // throws directly to the caller.
                default:
                    throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }


        /// <summary>
        /// Gets the <see cref="TableInformationKey"/>s of the columns of the default configuration of <paramref name="tableType"/>
        /// </summary>
        /// <exception cref="TableConfigurationTableTypeIsNotSupportedException">if an unknown table type : <paramref name="tableType"/></exception>
        public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
        {
            // Returns the column keys of each type's default layout in column position order. For
            // example, DayWageTypeList gives Sortable, Name and Number, which equal the
            // InformationDescription keys at positions 0, 1 and 2 in its builder. Each call
            // returns a new array.
            switch (tableType)
            {
                // Both wage type list types share one key array, matching their identical
                // builders.
                case TableType.DayWageTypeList:
                case TableType.TimeSpanWageTypeList:
                    return new[] { TableInformationKey.PayrollSystemExportSortable, TableInformationKey.PayrollSystemExportName, TableInformationKey.PayrollSystemExportNumber };

                // Assigned lists drop PayrollSystemExportNumber, leaving two keys.
                case TableType.AssignedDayWageTypesOfExportDefinitionList:
                case TableType.AssignedTimeSpanWageTypesOfExportDefinitionList:
                    return new[] { TableInformationKey.PayrollSystemExportSortable, TableInformationKey.PayrollSystemExportName };

                // Both export definition list types return the two ExportDefinition-specific keys.
                case TableType.ExportDefinitionList:
                case TableType.SelectableExportDefinitionList:
                    return new[] { TableInformationKey.PayrollSystemExportExportDefinitionSortable, TableInformationKey.PayrollSystemExportExportDefinitionName };

                // The three staff lists share the first three keys and differ only in the fourth,
                // matching the column at position 3 in each builder.
                case TableType.StaffWithDeviantStaffNumbersForDalugList:
                    return new[] { TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData, TableInformationKey.StaffWithDeviantStaffNumberForename, TableInformationKey.StaffWithDeviantStaffNumberSurname, TableInformationKey.StaffWithDeviantStaffNumberDeviantStaffNumberForDalug };

                case TableType.StaffWithDeviantStaffNumbersForLodasList:
                    return new[] { TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData, TableInformationKey.StaffWithDeviantStaffNumberForename, TableInformationKey.StaffWithDeviantStaffNumberSurname, TableInformationKey.StaffWithDeviantStaffNumberDeviantStaffNumberForLodas };

                case TableType.StaffWithDeviantStaffNumbersForLexwareList:
                    return new[] { TableInformationKey.PayrollSystemExportStaffWithDeviantStaffNumberPersonnelMasterData, TableInformationKey.StaffWithDeviantStaffNumberForename, TableInformationKey.StaffWithDeviantStaffNumberSurname, TableInformationKey.StaffWithDeviantStaffNumberDeviantStaffNumberForLexware };

                // Throws synchronously for any type not listed, the same set that
                // IsTableTypeSortable rejects.
                default:
                    throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
            }
        }

        /// <summary>
        /// Get all possible <see cref="TableInformationKey"/>s for a given <see cref="TableType"/>
        /// </summary>
        /// <param name="tableType">the <see cref="TableType"/> to get all possible <see cref="TableInformationKey"/>s</param>
        /// <returns>all possible <see cref="TableInformationKey"/>s as an enumerable</returns>
        /// <exception cref="TableConfigurationTableTypeIsNotSupportedException">if <paramref name="tableType"/> is not supported</exception>
        public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
        {
            // Throws for every table type, including the nine handled elsewhere in this class, so
            // this implementation offers no extra keys for any type.
            throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
        }

        /// <summary>
        /// Also throws for every table type. Because the method is not async, the exception is
        /// raised at the call itself and no Task is ever returned.
        /// </summary>
        public Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            // The helper throws before this method can return a Task.
            throw this.GetTableConfigurationTableTypeIsNotSupportedException(tableType);
        }

        /// <summary>
        /// Although declared to return the exception, this helper throws it itself and never
        /// returns. Callers write throw in front of the call only so the compiler treats the call
        /// as the end of the code path. Their own throw is never reached.
        /// </summary>
        private TableConfigurationTableTypeIsNotSupportedException GetTableConfigurationTableTypeIsNotSupportedException(TableType tableType)
        {
            // The message is "not supported table type " followed by the enum value's name as
            // produced by EnumUtils.GetNameOfValue.
            throw new TableConfigurationTableTypeIsNotSupportedException("not supported table type " + EnumUtils.GetNameOfValue(tableType));
        }
    }
}
