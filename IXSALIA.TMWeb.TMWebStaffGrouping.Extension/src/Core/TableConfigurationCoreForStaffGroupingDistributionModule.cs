/*
 * Builds the default column layout of each staff grouping table. For each table it sets which
 * columns appear, in what order, which start hidden, and which column sets the first sort. The
 * public entry point switches on the table type and hands off to one private builder per type.
 * Each builder asks the injected data accessor for the description of every column key, one
 * awaited call at a time, and wraps the results into a view configuration. A second switch lists
 * the same keys per table, in the same order, as the set that table may show. The extension hooks,
 * and every table type outside the eight handled here, end in the not-supported exception.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    /// <summary>
    /// Table configuration core for the staff grouping module. Its only state is the data accessor.
    /// Every view is rebuilt from scratch on each call, so each request asks the accessor afresh
    /// and nothing is cached between calls.
    /// </summary>
    public class TableConfigurationCoreForStaffGroupingDistributionModule : ITableConfigurationCoreForStaffGroupingDistributionModuleBase
    {
        /// <summary>
        /// Source of every column description. Each builder calls
        /// GetTableInformationDescriptionAsync once per column, plus once for the sort column. A
        /// table with ten columns therefore costs eleven calls per request.
        /// </summary>
        private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;

        #region ctor

        /// <summary>
        /// Stores the accessor as given, with no check here. A null accessor only shows itself when
        /// a builder first calls it, as a NullReferenceException carried by the task that
        /// GetPredefinedTableViewConfigurationAsync returns.
        /// </summary>
        public TableConfigurationCoreForStaffGroupingDistributionModule(ITableConfigurationDataAccessor tableConfigurationDataAccessor)
        {
            // The field is readonly, so this is the only place it is set. All builders and all
            // calls on this instance share this one accessor.
            this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
        }

        #endregion ctor

        #region standardTables

        /// <summary>
        /// Chooses the builder by table type and awaits it. These eight arms are the only table
        /// types this class can describe, and GetPossibleInformationKeys covers the same eight, so
        /// a new type needs an arm in both switches. Because this method is async, the discard
        /// arm's exception is not thrown at the call. It is stored in the returned task and raised
        /// when that task is awaited. Passing a table type from another module therefore yields a
        /// faulted task rather than an immediate throw.
        /// </summary>
        public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default) => tableType switch
        {
            TableType.StaffGroupList => await GetPredefinedTableViewConfigurationForStaffGroupListAsync(cancellationToken),
            TableType.StaffGroupSelectionList => await GetPredefinedTableViewConfigurationForStaffGroupSelectionListAsync(cancellationToken),
            TableType.GroupAbsenceList => await GetDefaultTableViewConfigurationForGroupAbsenceListAsync(cancellationToken),
            TableType.ChangeHistoryOfGroupAbsences => await GetDefaultTableViewConfigurationForChangeHistoryOfGroupAbsencesAsync(cancellationToken),
            TableType.StaffGroupTypeWithoutHierarchyList => await GetDefaultTableViewConfigurationForStaffGroupTypeWithoutHierarchyListAsync(cancellationToken),
            TableType.StaffGroupTypeWithHierarchyList => await GetDefaultTableViewConfigurationForStaffGroupTypeWithHierarchyListAsync(cancellationToken),
            TableType.StaffGroupTypeHierarchyList => await GetDefaultTableViewConfigurationForStaffGroupTypeHierarchyListAsync(cancellationToken),
            TableType.GroupMandatoryOvertimeList => await GetDefaultTableViewConfigurationForGroupMandatoryOvertimeListAsync(cancellationToken),
            _ => throw new TableConfigurationTableTypeIsNotSupportedException(),
        };

        /// <summary>
        /// Default view of the staff group list: ten columns at positions 0 to 9, all visible
        /// except position 2. It sorts ascending by the same key that fills position 0. The
        /// initializer's awaits run one after another in the order written, so the accessor sees
        /// the sort key first and then the columns in position order. A cancelled token or a
        /// failing lookup stops the build, and no partial view is returned.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationForStaffGroupListAsync(CancellationToken cancellationToken = default)
        {
            // Kept in one constant so the Table value and the sortability check below refer to the
            // same table type.
            const TableType currentTableType = TableType.StaffGroupList;
            // The sort column's description comes from its own accessor call rather than from the
            // list entry at position 0. The accessor is therefore queried twice for that key.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_ShortTermAbsenceList_FirstStaffNumber), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions are zero-based and equal the entry's index in the list,
                        // counting up by one with no gaps. GetPossibleInformationKeys lists the
                        // same keys in this same order. Visible false, as at position 2, keeps a
                        // column's place in the layout while marking it hidden.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_ShortTermAbsenceList_FirstStaffNumber), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_GroupInformationList_GroupInformationKey), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_LongTermAbsenceList_Id), cancellationToken),
                        Position = 2,
                        Visible = false,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_LongTermAbsenceList_Name), cancellationToken),
                        Position = 3,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_LongTermAbsenceList_Description), cancellationToken),
                        Position = 4,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_ShortTermAbsenceList_ValidFromDate), cancellationToken),
                        Position = 5,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_ShortTermAbsenceList_ValidUntilDate), cancellationToken),
                        Position = 6,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_ChangeHistoryOfGroupAbsences_LastChangedAt), cancellationToken),
                        Position = 7,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_StaffGroupTypeWithoutHierarchyList_Name), cancellationToken),
                        Position = 8,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_StaffGroupTypeWithoutHierarchyList_Description), cancellationToken),
                        Position = 9,
                        Visible = true,
                    },
                },
            };
        }

        /// <summary>
        /// Default view of the staff group selection list: three columns, all visible, sorted
        /// ascending by the first staff number, which also sits at position 0. Building it takes
        /// four accessor calls: one for the sort column and one per column.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationForStaffGroupSelectionListAsync(CancellationToken cancellationToken = default)
        {
            // Same role as in the other builders: this single value feeds both Table and the
            // sortability check.
            const TableType currentTableType = TableType.StaffGroupSelectionList;
            // Descending is false below, so the view starts in ascending order of the first staff
            // number.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_Staff_FirstStaffNumber), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions 0 to 2 follow the order of the selection list keys in
                        // GetPossibleInformationKeys. This table has no hidden column.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_Staff_FirstStaffNumber), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_Staff_OtherStaffNumber), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_Staff_ExternalStaffNumber), cancellationToken),
                        Position = 2,
                        Visible = true,
                    },
                },
            };
        }

        /// <summary>
        /// Default view of the group absence list: ten columns, sorted ascending by the first group
        /// information key. Five start hidden, at positions 2, 3, 7, 8 and 9. The five visible at
        /// first are the two group information key columns at positions 0 and 1 and the three staff
        /// columns at positions 4 to 6.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForGroupAbsenceListAsync(CancellationToken cancellationToken = default)
        {
            // One constant feeds both Table and IsTableTypeSortable, so the two cannot name
            // different table types within this builder.
            const TableType currentTableType = TableType.GroupAbsenceList;
            // Eleven accessor calls build this view: one for the sort key and ten for the columns,
            // each awaited before the next starts.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_FirstGroupInformationKey), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The sort key and the column at position 0 are the same key, as in every
                        // builder in this class. Changing one without the other would sort by a
                        // column that no longer leads the table.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_FirstGroupInformationKey), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_OtherGroupInformationsKeys), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_Name), cancellationToken),
                        Position = 2,
                        Visible = false,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_Description), cancellationToken),
                        Position = 3,
                        Visible = false,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_FirstStaffNumber), cancellationToken),
                        Position = 4,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_OtherStaffNumbers), cancellationToken),
                        Position = 5,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_StaffName), cancellationToken),
                        Position = 6,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_ProfileDefinitionName), cancellationToken),
                        Position = 7,
                        Visible = false,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_MinDurationInMinutes), cancellationToken),
                        Position = 8,
                        Visible = false,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.SGrouping_AbsenceList_DailyCapInMinutes), cancellationToken),
                        Position = 9,
                        Visible = false,
                    },
                },
            };
        }

        /// <summary>
        /// Default view of the change history of group absences: fourteen columns, all visible, at
        /// positions 0 to 13. It is the only builder here that sorts descending. It sorts by the
        /// history entry Id, which is also the column at position 0. Fifteen accessor calls build
        /// it.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForChangeHistoryOfGroupAbsencesAsync(CancellationToken cancellationToken = default)
        {
            // Constant shared by Table and the sortability check, as in the other builders.
            const TableType currentTableType = TableType.ChangeHistoryOfGroupAbsences;
            // Descending is true below, unlike every other table in this class, so a descending
            // sort by Id puts the entry with the largest Id first.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = true,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_Id), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions run from 0 to 13 without gaps. Inserting a column in the
                        // middle means renumbering every later Position and adding the key at the
                        // same place in GetPossibleInformationKeys.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_Id), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_ExecutionAt), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_GroupName), cancellationToken),
                        Position = 2,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_GroupDescription), cancellationToken),
                        Position = 3,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_Action), cancellationToken),
                        Position = 4,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_AuditingId), cancellationToken),
                        Position = 5,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_AuditingPeriod), cancellationToken),
                        Position = 6,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_AuditingPeriodUnit), cancellationToken),
                        Position = 7,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_ToleranceUp), cancellationToken),
                        Position = 8,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_ToleranceDown), cancellationToken),
                        Position = 9,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_ToleranceInPercent), cancellationToken),
                        Position = 10,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_DisplayStaffProfileDefinitionName), cancellationToken),
                        Position = 11,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_UrlaubsabbauProfileDefinitionName), cancellationToken),
                        Position = 12,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupHistory_GroupHistoryEntries_MinRestDailyCapReductionProfileDefinitionName), cancellationToken),
                        Position = 13,
                        Visible = true,
                    },
                },
            };
        }

        /// <summary>
        /// Default view of the staff group type list without hierarchy: two visible columns, Id and
        /// name, sorted ascending by Id. Three accessor calls build it.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffGroupTypeWithoutHierarchyListAsync(CancellationToken cancellationToken = default)
        {
            // Constant shared by Table and the sortability check.
            const TableType currentTableType = TableType.StaffGroupTypeWithoutHierarchyList;
            // The sort key and position 0 both use the type information Id, the same pair the list
            // with hierarchy uses.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeInformation_Id), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Position 0 is the Id and position 1 the name. Both are visible and
                        // appear in this order in GetPossibleInformationKeys.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeInformation_Id), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupTypeName), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                },
            };
        }

        /// <summary>
        /// Extends the layout without hierarchy. It keeps the same first two columns and the same
        /// sort key, then adds the hierarchy order at position 2 and the parent name at position 3,
        /// which starts hidden. Five accessor calls build it.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffGroupTypeWithHierarchyListAsync(CancellationToken cancellationToken = default)
        {
            // Constant shared by Table and the sortability check.
            const TableType currentTableType = TableType.StaffGroupTypeWithHierarchyList;
            // Sorted ascending by the type Id, not by the hierarchy order column, even though that
            // column is present in this table.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeInformation_Id), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions 0 and 1 use the same keys as the list without hierarchy, so
                        // the two tables share their leading columns. Positions 2 and 3 use keys
                        // from the with-hierarchy information group.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeInformation_Id), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupTypeName), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeWithHierarchyInformation_StaffGroupTypeHierarchyOrder), cancellationToken),
                        Position = 2,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeWithHierarchyInformation_StaffGroupTypeParentName), cancellationToken),
                        Position = 3,
                        Visible = false,
                    },
                },
            };
        }

        /// <summary>
        /// Default view of the staff group type hierarchy list: two visible columns, sorted
        /// ascending by hierarchy order, which is also position 0. Its keys come from the hierarchy
        /// information group, not the type information group used by the two type lists above.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForStaffGroupTypeHierarchyListAsync(CancellationToken cancellationToken = default)
        {
            // Constant shared by Table and the sortability check.
            const TableType currentTableType = TableType.StaffGroupTypeHierarchyList;
            // Three accessor calls build this view, the first for the sort key and then one for
            // each column.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeHierarchyOrder), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Position 0 is the hierarchy order and position 1 the type name from the
                        // same key group. Both are visible.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeHierarchyOrder), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeName), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                },
            };
        }

        /// <summary>
        /// Default view of the group mandatory overtime list: eight visible columns at positions 0
        /// to 7, sorted ascending by date, the column at position 0. Nine accessor calls build it.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForGroupMandatoryOvertimeListAsync(CancellationToken cancellationToken = default)
        {
            // Constant shared by Table and the sortability check.
            const TableType currentTableType = TableType.GroupMandatoryOvertimeList;
            // Descending is false below, so the view starts in ascending date order.
            return new TableViewConfigurationDto
            {
                Table = currentTableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(currentTableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_Date), cancellationToken),
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Position 5 uses a key without the list prefix that the other seven keys
                        // here share. It is used as it stands, and GetPossibleInformationKeys
                        // lists that same key at the same place.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_Date), cancellationToken),
                        Position = 0,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_Status), cancellationToken),
                        Position = 1,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_StaffNumber), cancellationToken),
                        Position = 2,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_StaffName), cancellationToken),
                        Position = 3,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_OvertimeInMinutes), cancellationToken),
                        Position = 4,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeStaffGroup), cancellationToken),
                        Position = 5,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_ProfileDefinitionName), cancellationToken),
                        Position = 6,
                        Visible = true,
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.GroupMandatoryOvertimeList_Comment), cancellationToken),
                        Position = 7,
                        Visible = true,
                    },
                },
            };
        }

        /// <summary>
        /// Extension hook for adding columns to a predefined view. This module adds none and throws
        /// the not-supported exception for every table type, including the eight it builds. The
        /// method is not async, so, unlike GetPredefinedTableViewConfigurationAsync, the exception
        /// is thrown at the call itself rather than stored in a returned task.
        /// </summary>
        public Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default) => throw new TableConfigurationTableTypeIsNotSupportedException();

        /// <summary>
        /// The keys each supported table can show: those of its predefined view.
        /// </summary>
        public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType) => tableType switch
        {
            TableType.StaffGroupList => new[]
            {
                TableInformationKey.SGrouping_ShortTermAbsenceList_FirstStaffNumber,
                TableInformationKey.SGrouping_GroupInformationList_GroupInformationKey,
                TableInformationKey.SGrouping_LongTermAbsenceList_Id,
                TableInformationKey.SGrouping_LongTermAbsenceList_Name,
                TableInformationKey.SGrouping_LongTermAbsenceList_Description,
                TableInformationKey.SGrouping_ShortTermAbsenceList_ValidFromDate,
                TableInformationKey.SGrouping_ShortTermAbsenceList_ValidUntilDate,
                TableInformationKey.SGrouping_ChangeHistoryOfGroupAbsences_LastChangedAt,
                TableInformationKey.SGrouping_StaffGroupTypeWithoutHierarchyList_Name,
                TableInformationKey.SGrouping_StaffGroupTypeWithoutHierarchyList_Description,
            },
            TableType.StaffGroupSelectionList => new[]
            {
                TableInformationKey.SGrouping_Staff_FirstStaffNumber,
                TableInformationKey.SGrouping_Staff_OtherStaffNumber,
                TableInformationKey.SGrouping_Staff_ExternalStaffNumber,
            },
            TableType.GroupAbsenceList => new[]
            {
                TableInformationKey.SGrouping_AbsenceList_FirstGroupInformationKey,
                TableInformationKey.SGrouping_AbsenceList_OtherGroupInformationsKeys,
                TableInformationKey.SGrouping_AbsenceList_Name,
                TableInformationKey.SGrouping_AbsenceList_Description,
                TableInformationKey.SGrouping_AbsenceList_FirstStaffNumber,
                TableInformationKey.SGrouping_AbsenceList_OtherStaffNumbers,
                TableInformationKey.SGrouping_AbsenceList_StaffName,
                TableInformationKey.SGrouping_AbsenceList_ProfileDefinitionName,
                TableInformationKey.SGrouping_AbsenceList_MinDurationInMinutes,
                TableInformationKey.SGrouping_AbsenceList_DailyCapInMinutes,
            },
            TableType.ChangeHistoryOfGroupAbsences => new[]
            {
                TableInformationKey.GroupHistory_GroupHistoryEntries_Id,
                TableInformationKey.GroupHistory_GroupHistoryEntries_ExecutionAt,
                TableInformationKey.GroupHistory_GroupHistoryEntries_GroupName,
                TableInformationKey.GroupHistory_GroupHistoryEntries_GroupDescription,
                TableInformationKey.GroupHistory_GroupHistoryEntries_Action,
                TableInformationKey.GroupHistory_GroupHistoryEntries_AuditingId,
                TableInformationKey.GroupHistory_GroupHistoryEntries_AuditingPeriod,
                TableInformationKey.GroupHistory_GroupHistoryEntries_AuditingPeriodUnit,
                TableInformationKey.GroupHistory_GroupHistoryEntries_ToleranceUp,
                TableInformationKey.GroupHistory_GroupHistoryEntries_ToleranceDown,
                TableInformationKey.GroupHistory_GroupHistoryEntries_ToleranceInPercent,
                TableInformationKey.GroupHistory_GroupHistoryEntries_DisplayStaffProfileDefinitionName,
                TableInformationKey.GroupHistory_GroupHistoryEntries_UrlaubsabbauProfileDefinitionName,
                TableInformationKey.GroupHistory_GroupHistoryEntries_MinRestDailyCapReductionProfileDefinitionName,
            },
            TableType.StaffGroupTypeWithoutHierarchyList => new[]
            {
                TableInformationKey.StaffGroupType_StaffGroupTypeInformation_Id,
                TableInformationKey.StaffGroupTypeName,
            },
            TableType.StaffGroupTypeWithHierarchyList => new[]
            {
                TableInformationKey.StaffGroupType_StaffGroupTypeInformation_Id,
                TableInformationKey.StaffGroupTypeName,
                TableInformationKey.StaffGroupType_StaffGroupTypeWithHierarchyInformation_StaffGroupTypeHierarchyOrder,
                TableInformationKey.StaffGroupType_StaffGroupTypeWithHierarchyInformation_StaffGroupTypeParentName,
            },
            TableType.StaffGroupTypeHierarchyList => new[]
            {
                TableInformationKey.StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeHierarchyOrder,
                TableInformationKey.StaffGroupType_StaffGroupTypeHierarchyInformation_StaffGroupTypeName,
            },
            TableType.GroupMandatoryOvertimeList => new[]
            {
                TableInformationKey.GroupMandatoryOvertimeList_Date,
                TableInformationKey.GroupMandatoryOvertimeList_Status,
                TableInformationKey.GroupMandatoryOvertimeList_StaffNumber,
                TableInformationKey.GroupMandatoryOvertimeList_StaffName,
                TableInformationKey.GroupMandatoryOvertimeList_OvertimeInMinutes,
                TableInformationKey.GroupMandatoryOvertimeStaffGroup,
                TableInformationKey.GroupMandatoryOvertimeList_ProfileDefinitionName,
                TableInformationKey.GroupMandatoryOvertimeList_Comment,
            },
            _ => throw new TableConfigurationTableTypeIsNotSupportedException(),
        };

        /// <summary>
        /// Like the view extension hook, it throws the not-supported exception for every table
        /// type. In this class, possible keys are available only through
        /// GetPossibleInformationKeys.
        /// </summary>
        public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType) => throw new TableConfigurationTableTypeIsNotSupportedException();

        /// <summary>
        /// Returns true for any table type, including ones the switches above reject, without
        /// looking at the argument. Every builder feeds this value into SortStatus.Sortable, so
        /// each default view built here is marked sortable.
        /// </summary>
        public bool IsTableTypeSortable(TableType tableType) => true;

        #endregion standardTables
    }
}
