/*
 * Builds the built-in default view settings for five list tables: two daily work schedule lists
 * and three break lists. Each private method picks a TableType, asks IsTableTypeSortable whether
 * that table may be sorted, and sets an ascending initial sort on the column that also sits at
 * position 0. It then awaits GetTableInformationDescriptionAsync once per column, strictly one
 * after another, and wraps each result with a hard-coded zero-based Position and a Visible flag.
 * The caller's cancellation token is handed to every lookup, and any exception from a lookup
 * propagates, so the method returns no configuration at all. No state is shared between the
 * methods; each call builds its DTO from scratch.
 */
#region TMWebCore

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

#endregion

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
  public partial class TableConfigurationCore : ITableConfigurationCore
  {
    #region Methods

    /// <summary>
    /// Default for the daily work schedule list: five columns keyed by AccountTimeTableList keys,
    /// with Description (position 2) and IsMainAccountTime (position 4) hidden, so three columns
    /// show at first and the list starts sorted ascending by Abbreviation.
    /// </summary>
    private async Task<TableViewConfigurationDto>
      GetDefaultTableViewConfigurationForDailyWorkScheduleListAsync(CancellationToken cancellationToken = default)
    {
      // lTable feeds both Table and the sortability check, so the two always refer to the same
      // table type.
      var lTable = TableType.DailyWorkScheduleList;
      // The sort column's description comes from its own lookup, even though the Abbreviation
      // column below asks for the same key, so that key is looked up twice per call; Descending =
      // false makes the first display ascending.
      var lTableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = lTable,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(lTable),
          Descending = false,
          SortedTableInformation = await GetTableInformationDescriptionAsync(
            new TableInformationDefinitionDto(TableInformationKey.AccountTimeTableListAbbreviation),
            cancellationToken)
        }
      };

      // Columns are appended in display order, and each Position is typed by hand to equal its
      // index in the list (0 to 4); inserting a column means renumbering every column after it.
      var lInformationConfigurationList = new List<TableInformationConfigurationDto>();

      //Abbreviation
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.AccountTimeTableListAbbreviation),
          cancellationToken),
        Position = 0,
        Visible = true
      });

      //Label
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.AccountTimeTableListLabel),
          cancellationToken),
        Position = 1,
        Visible = true
      });

      //Description
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.AccountTimeTableListDescription),
          cancellationToken),
        Position = 2,
        Visible = false
      });

      //Valid Time
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.AccountTimeTableListPricingTime),
          cancellationToken),
        Position = 3,
        Visible = true
      });

      //IsMainSchedule
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.AccountTimeTableListIsMainAccountTime),
          cancellationToken),
        Position = 4,
        Visible = false
      });

      // The column list is attached only once all five awaited lookups have succeeded.
      lTableViewConfigurationDto.InformationConfiguration = lInformationConfigurationList;

      // The outer DTO and its column list are created anew on each call, so a caller can edit them
      // without changing later defaults.
      return lTableViewConfigurationDto;
    }

    /// <summary>
    /// Default for the daily work schedule template list: five columns keyed by
    /// ValueRangeAccountTimeTableList keys, of which only Abbreviation (position 0) is visible;
    /// sorting starts ascending on that same column.
    /// </summary>
    private async Task<TableViewConfigurationDto>
      GetDefaultTableViewConfigurationForDailyWorkScheduleTemplateListAsync(
        CancellationToken cancellationToken = default)
    {
      // The same local drives both Table and IsTableTypeSortable, keeping them consistent.
      var lTable = TableType.DailyWorkScheduleTemplateList;
      // As in the other methods, the sort column lookup repeats the key used by the position 0
      // column.
      var lTableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = lTable,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(lTable),
          Descending = false,
          SortedTableInformation = await GetTableInformationDescriptionAsync(
            new TableInformationDefinitionDto(
              TableInformationKey.ValueRangeAccountTimeTableListAbbreviation), cancellationToken)
        }
      };

      // Positions run 0 to 4 in insertion order; the two flag columns at 3 and 4 start hidden
      // along with Label and Description.
      var lInformationConfigurationList = new List<TableInformationConfigurationDto>();

      //Abbreviation
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(
            TableInformationKey.ValueRangeAccountTimeTableListAbbreviation), cancellationToken),
        Position = 0,
        Visible = true
      });

      //Label
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(
            TableInformationKey.ValueRangeAccountTimeTableListLabel), cancellationToken),
        Position = 1,
        Visible = false
      });

      //Description
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(
            TableInformationKey.ValueRangeAccountTimeTableListDescription), cancellationToken),
        Position = 2,
        Visible = false
      });

      //IsImplicitFlag
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(
            TableInformationKey.ValueRangeAccountTimeTableListAssumeTaskRecordingFlag), cancellationToken),
        Position = 3,
        Visible = false
      });

      //IsTasksWithoutStartAndEndTime
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(
            TableInformationKey.ValueRangeAccountTimeTableListTaskRecordingWithoutStartEndTimeOnlyDurationFlag),
          cancellationToken),
        Position = 4,
        Visible = false
      });

      // Set after the column lookups, so an exception from any of them means no configuration is
      // returned.
      lTableViewConfigurationDto.InformationConfiguration = lInformationConfigurationList;

      // A new DTO per call, not a cached instance.
      return lTableViewConfigurationDto;
    }

    /// <summary>
    /// Default for the fixed break list: two visible columns, Description at 0 and Length at 1,
    /// sorted ascending by Description.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForFixedBreaksListAsync(
      CancellationToken cancellationToken = default)
    {
      // Used for both Table and the sortability check below.
      var lTable = TableType.FixedBreakList;
      // Sort defaults to the BreakListDescription key, the same key placed at position 0.
      var lTableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = lTable,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(lTable),
          Descending = false,
          SortedTableInformation = await GetTableInformationDescriptionAsync(
            new TableInformationDefinitionDto(TableInformationKey.BreakListDescription), cancellationToken)
        }
      };

      // Positions 0 and 1 match the order in which the columns are added.
      var lInformationConfigurationList = new List<TableInformationConfigurationDto>();

      //Description
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.BreakListDescription), cancellationToken),
        Position = 0,
        Visible = true
      });

      //Length
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.BreakListLength), cancellationToken),
        Position = 1,
        Visible = true
      });

      // Attached only after both column lookups have completed.
      lTableViewConfigurationDto.InformationConfiguration = lInformationConfigurationList;

      // Returns a freshly built configuration on each call.
      return lTableViewConfigurationDto;
    }

    /// <summary>
    /// Default for the flexible break list: four columns, Description, Min Length, Max Length and
    /// MinAccountTime, at positions 0 to 3, all visible, sorted ascending by Description.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForFlexibleBreaksListAsync(
      CancellationToken cancellationToken = default)
    {
      // The same local feeds Table and IsTableTypeSortable.
      var lTable = TableType.FlexibleBreakList;
      // Sort uses ValueRangeBreakListDescription, matching the position 0 column.
      var lTableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = lTable,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(lTable),
          Descending = false,
          SortedTableInformation = await GetTableInformationDescriptionAsync(
            new TableInformationDefinitionDto(
              TableInformationKey.ValueRangeBreakListDescription), cancellationToken)
        }
      };

      // Each column is fetched with its own awaited call in turn, so four column lookups plus the
      // sort lookup run one after another.
      var lInformationConfigurationList = new List<TableInformationConfigurationDto>();

      //Description
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.ValueRangeBreakListDescription),
          cancellationToken),
        Position = 0,
        Visible = true
      });

      //Min Length
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.ValueRangeBreakListMinLength), cancellationToken),
        Position = 1,
        Visible = true
      });

      //Max Length
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.ValueRangeBreakListMaxLength), cancellationToken),
        Position = 2,
        Visible = true
      });

      //MinAccountTime
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.ValueRangeBreakListMinAccountTime), cancellationToken),
        Position = 3,
        Visible = true
      });

      // Set after all four column lookups have succeeded.
      lTableViewConfigurationDto.InformationConfiguration = lInformationConfigurationList;

      // New DTO per call.
      return lTableViewConfigurationDto;
    }

    /// <summary>
    /// Default for the working-time-dependent break list: three visible columns, Description at 0,
    /// the worked-hours threshold at 1 and the break duration at 2, sorted ascending by
    /// Description.
    /// </summary>
    private async Task<TableViewConfigurationDto>
      GetDefaultTableViewConfigurationForWorkingTimeDependingBreaksListAsync(
        CancellationToken cancellationToken = default)
    {
      // The table type comes from TableType.WorkingTimeDependentBreaksList and feeds both Table
      // and the sortability check.
      var lTable = TableType.WorkingTimeDependentBreaksList;
      // Sort uses WorkingTimeDependingBreakListDescription, the same key as the position 0 column.
      var lTableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = lTable,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(lTable),
          Descending = false,
          SortedTableInformation = await GetTableInformationDescriptionAsync(
            new TableInformationDefinitionDto(
              TableInformationKey.WorkingTimeDependingBreakListDescription), cancellationToken)
        }
      };

      // Columns 1 and 2 use BreakWorkingTimeDepending keys, not the list-prefixed key used for
      // Description, and are added at positions 1 and 2.
      var lInformationConfigurationList = new List<TableInformationConfigurationDto>();

      //Description
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.WorkingTimeDependingBreakListDescription),
          cancellationToken),
        Position = 0,
        Visible = true
      });

      //Minumum Total Working Time
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(
            TableInformationKey.BreakWorkingTimeDependingWorkedHours), cancellationToken),
        Position = 1,
        Visible = true
      });

      //Length
      lInformationConfigurationList.Add(new TableInformationConfigurationDto
      {
        InformationDescription = await GetTableInformationDescriptionAsync(
          new TableInformationDefinitionDto(TableInformationKey.BreakWorkingTimeDependingDuration),
          cancellationToken),
        Position = 2,
        Visible = true
      });

      // Attached after the three column lookups complete.
      lTableViewConfigurationDto.InformationConfiguration = lInformationConfigurationList;

      // A new configuration is returned on every call.
      return lTableViewConfigurationDto;
    }

    #endregion
  }
}
