/*
 * Builds the default column layout and the list of selectable columns for the working day protocol
 * table. WorkingDayProtocolList is the only table type it handles; other types throw
 * TableConfigurationTableTypeIsNotSupportedException. The predefined view sorts ascending by the
 * staff column and lists fourteen columns. Each column's description is loaded through the data
 * accessor. The two extension methods contribute no columns and throw for every table type.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;





namespace IXSALIA.TMWeb.TMWebBoss.Extension.Core
{
  /// <summary>
  /// Table configuration for the boss distribution module. Every description it returns comes from
  /// the injected data accessor, so the accessor's stored descriptions decide the column texts.
  /// </summary>
  public class TableConfigurationCoreForBossDistributionModule : ITableConfigurationCoreForBossDistributionModuleBase
  {


    private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;





    public TableConfigurationCoreForBossDistributionModule(ITableConfigurationDataAccessor tableConfigurationDataAccessor)
    {
      this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
    }





    /// <summary>
    /// Entry point for the predefined view. Any table type other than WorkingDayProtocolList throws
    /// before the data accessor is called.
    /// </summary>
    public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default(CancellationToken))
    {
      if (tableType == TableType.WorkingDayProtocolList)
      {
        return await GetDefaultTableViewConfigurationForWorkingDayProtocolListAsync(cancellationToken);
      }
      else
      {
        throw new TableConfigurationTableTypeIsNotSupportedException();
      }
    }





    /// <summary>
    /// Assembles the default view. The staff description is fetched twice, once for the sort status
    /// and once for column 0, so the two objects are separate results of the accessor. The awaits
    /// run one after another, so the fifteen accessor calls are sequential. The cancellation token
    /// is passed to each call, so a cancellation stops the build partway and returns no view.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWorkingDayProtocolListAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      TableType tableType = TableType.WorkingDayProtocolList;
      // The sort status is set before the columns. It sorts ascending by the staff column, which
      // is also the first visible column.
      TableViewConfigurationDto tableViewConfigurationDto = new TableViewConfigurationDto
      {
        Table = tableType,
        SortStatus = new TableSortStatusDto
        {
          Sortable = IsTableTypeSortable(tableType),
          Descending = false,
          SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayProtocolStaff), cancellationToken)
        }
      };

      // Positions run 0 to 13 without gaps and follow list order. Columns 0 to 11 start visible.
      // The two vacation time columns, 12 and 13, start hidden but remain in the layout.
      tableViewConfigurationDto.InformationConfiguration = new List<TableInformationConfigurationDto>
      {
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayProtocolStaff), cancellationToken),
          Position = 0,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_WorkingDay), cancellationToken),
          Position = 1,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_Errors), cancellationToken),
          Position = 2,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_Warnings), cancellationToken),
          Position = 3,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_NetTimeCredit), cancellationToken),
          Position = 4,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_NetTimeReference), cancellationToken),
          Position = 5,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_FileUploadDate), cancellationToken),
          Position = 6,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_ReleaseCreditsDate), cancellationToken),
          Position = 7,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_ReleaseCreditsUser), cancellationToken),
          Position = 8,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_TransferCreditsDate), cancellationToken),
          Position = 9,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_TransferCreditsUser), cancellationToken),
          Position = 10,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_VacationTimeAccountingDate), cancellationToken),
          Position = 11,
          Visible = true
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_VacationTimeAccountingUser), cancellationToken),
          Position = 12,
          Visible = false
        },
        new TableInformationConfigurationDto
        {
          InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.INFORMATION_WorkingDayProtocol_VacationTimeExpirationDate), cancellationToken),
          Position = 13,
          Visible = false
        }
      };

      return tableViewConfigurationDto;
    }





    /// <summary>
    /// This module adds no columns to predefined views. It throws for every table type, including
    /// WorkingDayProtocolList.
    /// </summary>
    public Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default(CancellationToken))
    {
      throw new TableConfigurationTableTypeIsNotSupportedException();
    }





    /// <summary>
    /// The possible keys are the TableInformationKey members selected by EnumUtils using the
    /// "WorkingDayProtocol" prefix. Which members match depends on EnumUtils's matching rule
    /// applied to the enum member names. Unsupported table types throw.
    /// </summary>
    public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
    {
      if (tableType == TableType.WorkingDayProtocolList)
      {
        return EnumUtils.GetValuesStartingWith<TableInformationKey>("WorkingDayProtocol");
      }
      else
      {
        throw new TableConfigurationTableTypeIsNotSupportedException();
      }
    }





    /// <summary>
    /// This module contributes no extra possible keys and throws for every table type.
    /// </summary>
    public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
    {
      throw new TableConfigurationTableTypeIsNotSupportedException();
    }





    /// <summary>
    /// Returns true for any table type, unsupported ones included. The default view calls it for
    /// WorkingDayProtocolList when filling Sortable.
    /// </summary>
    public bool IsTableTypeSortable(TableType tableType)
    {
      return true;
    }

  }

}
