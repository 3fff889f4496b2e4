/*
 * Builds the default column layouts and sort settings for four workflow-related table types, and
 * supplies one extra workflow-state column for the absence list. Each public method switches on
 * TableType and throws a not-supported exception for any type it does not list. The
 * predefined-view path dispatches to one private builder per table type. Each builder asks the
 * injected data accessor for the description of every column key in turn and assigns positions and
 * visibility itself. The accessor is the only state, set once in the constructor and shared by
 * every call.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.Workflow.Extension.Core.TableConfiguration
{
  public class TableConfigurationCoreForWorkflowDistributionModule
    : ITableConfigurationCoreForWorkflowDistributionModuleBase
  {
    /// <summary>
    /// The only dependency; every column description in this class comes from its
    /// GetTableInformationDescriptionAsync. It is assigned once in the constructor and never
    /// replaced.
    /// </summary>
    private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;

    /// <summary>
    /// Stores the accessor without checking it, so a null accessor only fails later, at the first
    /// description request.
    /// </summary>
    public TableConfigurationCoreForWorkflowDistributionModule(ITableConfigurationDataAccessor tableConfigurationDataAccessor)
    {
      this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
    }

    //
    // Predefined Table View Configurations
    //

    public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(
      TableType tableType, CancellationToken cancellationToken = default(CancellationToken))
    {
      // Only the four workflow table types have builders here; any other value, including
      // AbsenceList, reaches the default branch and throws. The supported set matches the one in
      // IsTableTypeSortable, which each builder also calls.
      switch (tableType)
      {
        case TableType.WorkflowOverviewList:
          return await GetDefaultTableViewConfigurationForWorkflowOverviewListAsync(cancellationToken);

        case TableType.WorkflowTasksList:
          return await GetDefaultTableViewConfigurationForWorkflowTasksListAsync(cancellationToken);

        case TableType.WorkflowsOfCurrentUserList:
          return await GetDefaultTableViewConfigurationForWorkflowsOfCurrentUserListAsync(cancellationToken);

        case TableType.CustomAbsenceWorkflowTypeList:
          return await GetDefaultTableViewConfigurationForCustomAbsenceWorkflowTypeListAsync(cancellationToken);

        default:
          // The helper throws on its own, so this outer throw is never reached; the call still
          // ends the switch branch as far as the compiler is concerned.
          throw GetTableConfigurationTableTypeIsNotSupportedException(tableType);
      }
    }

    /// <summary>
    /// Default view for the custom absence workflow type list, sorted ascending by type name. It
    /// has five columns at positions 0 to 4, and only the name and the used-in count start visible.
    /// The sort column's description is requested separately from the matching column entry, so the
    /// accessor is called six times.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForCustomAbsenceWorkflowTypeListAsync(
      CancellationToken cancellationToken = default(CancellationToken))
    {
      // Kept in a local because the same value feeds both the Table property and the sortability
      // check.
      var tableType = TableType.CustomAbsenceWorkflowTypeList;
      // The awaits inside this initializer run one after another in the order they appear, so the
      // accessor calls are sequential and not concurrent. A cancelled token or a failing call
      // stops construction before anything is returned.
      var tableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = tableType,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(tableType),
          Descending = false,
          SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CustomAbsenceWorkflowTypeName), cancellationToken)
        },
        InformationConfiguration = new List<TableInformationConfigurationDto>
        {
          new TableInformationConfigurationDto
          {
            // Positions run from 0 with no gaps and follow the list order; a new column should
            // take the next number so the sequence stays unbroken.
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CustomAbsenceWorkflowTypeName), cancellationToken),
            Position = 0,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CustomAbsenceWorkflowTypeListDescription), cancellationToken),
            Position = 1,
            Visible = false
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CustomAbsenceWorkflowTypeListCreatedOn), cancellationToken),
            Position = 2,
            Visible = false
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CustomAbsenceWorkflowTypeListCreatedBy), cancellationToken),
            Position = 3,
            Visible = false
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CustomAbsenceWorkflowTypeListUsedInCustomAbsenceCount), cancellationToken),
            Position = 4,
            Visible = true
          }
        }
      };

      return tableViewConfigurationDto;
    }

    /// <summary>
    /// Default view for the workflow overview list, sorted descending by submission date so that,
    /// for date values, the newest entries come first. It has seven columns at positions 0 to 6,
    /// all visible, which takes eight accessor calls including the sort column.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWorkflowOverviewListAsync(
      CancellationToken cancellationToken = default(CancellationToken))
    {
      var tableType = TableType.WorkflowOverviewList;
      var tableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = tableType,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(tableType),
          Descending = true,
          SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewListSubmittedOn), cancellationToken)
        },
        InformationConfiguration = new List<TableInformationConfigurationDto>
        {
          new TableInformationConfigurationDto
          {
            // The first column uses the same key as the sort column, so the table opens sorted on
            // its leftmost column.
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewListSubmittedOn), cancellationToken),
            Position = 0,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewListWorkflowName), cancellationToken),
            Position = 1,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewListWorkflowTypeName), cancellationToken),
            Position = 2,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewListWorkflowDescription), cancellationToken),
            Position = 3,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewType), cancellationToken),
            Position = 4,
            Visible = true
          }, new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewState), cancellationToken),
            Position = 5,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowOverviewListActor), cancellationToken),
            Position = 6,
            Visible = true
          }
        }
      };

      return tableViewConfigurationDto;
    }

    /// <summary>
    /// Default view for the workflow tasks list, sorted ascending by the sequence column. It has
    /// eight columns at positions 0 to 7, all visible, which takes nine accessor calls. The column
    /// at position 4 uses WorkflowTaskWorkflowType, a key without the "List" infix; it still begins
    /// with "WorkflowTask", the string GetPossibleInformationKeys uses for this table.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWorkflowTasksListAsync(
      CancellationToken cancellationToken = default(CancellationToken))
    {
      var tableType = TableType.WorkflowTasksList;
      var tableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = tableType,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(tableType),
          Descending = false,
          SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListSequence), cancellationToken)
        },
        InformationConfiguration = new List<TableInformationConfigurationDto>
        {
          new TableInformationConfigurationDto
          {
            // The sequence key is both the first column and the sort key.
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListSequence), cancellationToken),
            Position = 0,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListWorkflowName), cancellationToken),
            Position = 1,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListWorkflowTypeName), cancellationToken),
            Position = 2,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListWorkflowDescription), cancellationToken),
            Position = 3,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTaskWorkflowType), cancellationToken),
            Position = 4,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListAppliesFor), cancellationToken),
            Position = 5,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListDeadline), cancellationToken),
            Position = 6,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowTasksListActor), cancellationToken),
            Position = 7,
            Visible = true
          }
        }
      };

      return tableViewConfigurationDto;
    }

    /// <summary>
    /// Default view for the current user's workflows, sorted descending by submission date. It has
    /// four columns at positions 0 to 3, all visible, which takes five accessor calls. Unlike the
    /// other builders, the token has no default value here, which does not matter because the only
    /// caller passes one.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWorkflowsOfCurrentUserListAsync(
      CancellationToken cancellationToken)
    {
      var tableType = TableType.WorkflowsOfCurrentUserList;
      var tableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = tableType,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(tableType),
          Descending = true,
          SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowsOfCurrentUserListSubmittedOn), cancellationToken)
        },
        InformationConfiguration = new List<TableInformationConfigurationDto>
        {
          new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowsOfCurrentUserListSubmittedOn), cancellationToken),
            Position = 0,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowsOfCurrentUserListWorkflowName), cancellationToken),
            Position = 1,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowsOfCurrentUserListType), cancellationToken),
            Position = 2,
            Visible = true
          },new TableInformationConfigurationDto
          {
            InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkflowsOfCurrentUserListState), cancellationToken),
            Position = 3,
            Visible = true
          }
        }
      };

      return tableViewConfigurationDto;
    }

    /// <summary>
    /// Adds workflow columns to a table that this module does not build itself. Only AbsenceList
    /// gets an extension, a single visible workflow-state column. Every other type, including the
    /// four workflow tables above, throws.
    /// </summary>
    public async Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType,
      CancellationToken cancellationToken = default(CancellationToken))
    {
      switch (tableType)
      {
        case TableType.AbsenceList:
          return new[]
          {
            new TableInformationConfigurationDto
            {
              // Position is not set, so it keeps the DTO's default; the caller that merges this
              // column into the absence list has to place it.
              InformationDescription =
                await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(
                  new TableInformationDefinitionDto(
                    TableInformationKey.AbsenceListWorkflowState), cancellationToken),
              Visible = true
            }
          };

        default:
          throw GetTableConfigurationTableTypeIsNotSupportedException(tableType);
      }
    }

    /// <summary>
    /// The synchronous counterpart of the extension method above, returning the bare key and no
    /// fetched description. Both methods list the same key for AbsenceList and throw for everything
    /// else, so they have to change together.
    /// </summary>
    public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
    {
      switch (tableType)
      {
        case TableType.AbsenceList:
          return new[] { TableInformationKey.AbsenceListWorkflowState };

        default:
          throw GetTableConfigurationTableTypeIsNotSupportedException(tableType);
      }
    }

    /// <summary>
    /// Each table type maps to a string passed to EnumUtils.GetValuesStartingWith. Each string is a
    /// leading part shared by the keys that the matching builder uses. For example,
    /// WorkflowOverviewListSubmittedOn, WorkflowOverviewType and WorkflowOverviewState all begin
    /// with "WorkflowOverview". A new key that should be offered for a table needs a name beginning
    /// with that table's string.
    /// </summary>
    public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
    {
      switch (tableType)
      {
        case TableType.WorkflowOverviewList:
          return EnumUtils.GetValuesStartingWith<TableInformationKey>("WorkflowOverview");

        case TableType.WorkflowTasksList:
          // "WorkflowTask" is also the start of every "WorkflowTasksList..." key, so this single
          // string covers both the list keys and WorkflowTaskWorkflowType.
          return EnumUtils.GetValuesStartingWith<TableInformationKey>("WorkflowTask");

        case TableType.WorkflowsOfCurrentUserList:
          return EnumUtils.GetValuesStartingWith<TableInformationKey>("WorkflowsOfCurrentUserList");

        case TableType.CustomAbsenceWorkflowTypeList:
          // The builder's keys begin with either "CustomAbsenceWorkflowTypeName" or
          // "CustomAbsenceWorkflowTypeList", and both of these start with this string.
          return EnumUtils.GetValuesStartingWith<TableInformationKey>("CustomAbsenceWorkflowType");

        default:
          throw GetTableConfigurationTableTypeIsNotSupportedException(tableType);
      }
    }

    /// <summary>
    /// Returns true for the four supported types and throws for any other type; it never returns
    /// false. Each builder calls it, so adding a table type requires a case here as well as in the
    /// dispatch switch.
    /// </summary>
    public bool IsTableTypeSortable(TableType tableType)
    {
      switch (tableType)
      {
        case TableType.WorkflowOverviewList:
        case TableType.WorkflowTasksList:
        case TableType.WorkflowsOfCurrentUserList:
        case TableType.CustomAbsenceWorkflowTypeList:
          return true;

        default:
          throw GetTableConfigurationTableTypeIsNotSupportedException(tableType);
      }
    }

    /// <summary>
    /// Despite its return type, this helper throws the exception itself, so callers that write
    /// "throw Get...(...)" leave through this inner throw. The message includes the enum member's
    /// name, obtained from EnumUtils.GetNameOfValue.
    /// </summary>
    private TableConfigurationTableTypeIsNotSupportedException GetTableConfigurationTableTypeIsNotSupportedException(TableType tableType)
    {
      throw new TableConfigurationTableTypeIsNotSupportedException("not supported table type " + EnumUtils.GetNameOfValue(tableType));
    }
  }
}
