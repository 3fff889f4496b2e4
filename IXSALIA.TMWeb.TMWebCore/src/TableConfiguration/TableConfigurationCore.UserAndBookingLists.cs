/*
 * Builds the default column layouts for two table types: the user list and the booking list. For
 * the user list, five base columns are put into a shared list, then the extra columns from the
 * app-restriction and workflow modules are appended after them. Each appended column is renumbered
 * so its position follows the ones already in the list. The booking list uses a fixed set of
 * twelve columns with hard-coded positions and visibility, and the app-restriction and workflow
 * modules are never consulted for it. Both layouts start sorted ascending on their first column,
 * and each column's description is resolved through GetTableInformationDescriptionAsync.
 */
#nullable disable
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
	public partial class TableConfigurationCore : ITableConfigurationCore
	{
		/// <summary>
		/// Produces the user-list default view: base columns first, module extension columns after
		/// them, and the UserList_No column as the initial ascending sort key.
		/// </summary>
		private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForUserListAsync(
			CancellationToken cancellationToken = default)
		{
			// One constant drives both extension lookups and the sort status, so the extensions
			// always match the table type being built.
			const TableType tableType = TableType.UserList;

			// Both the AddInformationConfiguration calls and the extension loop below write into
			// this single list, so its Count is the running column count.
			IList<TableInformationConfigurationDto> informationConfigurations = new List<TableInformationConfigurationDto>();

			// These calls run in sequence and each awaits its description before the next starts,
			// so the base columns reach the list in this order.
			AddInformationConfiguration(
				informationConfigurations,
				await GetTableInformationDescriptionAsync(
					   new TableInformationDefinitionDto(TableInformationKey.UserList_No),
					   cancellationToken),
				true);

			AddInformationConfiguration(
				informationConfigurations,
				await GetTableInformationDescriptionAsync(
					   new TableInformationDefinitionDto(TableInformationKey.UserUserName),
					   cancellationToken),
				true);

			AddInformationConfiguration(
				informationConfigurations,
				await GetTableInformationDescriptionAsync(
					   new TableInformationDefinitionDto(TableInformationKey.UserList_Activated),
					   cancellationToken),
				true);

			AddInformationConfiguration(
				informationConfigurations,
				await GetTableInformationDescriptionAsync(
					   new TableInformationDefinitionDto(TableInformationKey.UserList_DateOfLastActivity),
					   cancellationToken),
				true);

			AddInformationConfiguration(
				informationConfigurations,
				await GetTableInformationDescriptionAsync(
					   new TableInformationDefinitionDto(TableInformationKey.UserList_UserColorHex),
					   cancellationToken),
				true);

			// Insert App Restriction specific table view configuration.
			IEnumerable<TableInformationConfigurationDto> appExtensionForPredefinedTableViewConfiguration
				= await TableConfigurationCoreForAppRestrictionDistributionModuleBase
					   .GetExtensionForPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

			// Workflow extensions are fetched after the app-restriction ones, and the Concat below
			// keeps that order: app-restriction columns come first in the final layout.
			IEnumerable<TableInformationConfigurationDto> workflowExtensionForPredefinedTableViewConfiguration
				= await TableConfigurationCoreForWorkflowDistributionModuleBase
					   .GetExtensionForPredefinedTableViewConfigurationAsync(tableType, cancellationToken);

			foreach (TableInformationConfigurationDto tableInformationConfigurationDto in
				appExtensionForPredefinedTableViewConfiguration.Concat(
				workflowExtensionForPredefinedTableViewConfiguration))
			{
				// Count is read before the Add, so positions stay consecutive after whatever the
				// list already holds. For example, with five entries present, the first extension
				// gets 5 and the second gets 6. This overwrites the Position on the DTO instances
				// returned by the module.
				tableInformationConfigurationDto.Position = informationConfigurations.Count;

				informationConfigurations.Add(tableInformationConfigurationDto);
			}

			// Insert table view configuration.
			TableViewConfigurationDto tableViewConfigurationDto = new TableViewConfigurationDto
			{
				Table = tableType,
				SortStatus = new TableSortStatusDto
				{
					Sortable = IsTableTypeSortable(tableType),
					Descending = false,
					SortedTableInformation = await GetTableInformationDescriptionAsync(
						new TableInformationDefinitionDto(TableInformationKey.UserList_No),
						cancellationToken)
				},
				InformationConfiguration = informationConfigurations
			};

			// The sort key is resolved separately from the column entries, so the sort status
			// holds its own description instance for UserList_No.
			return tableViewConfigurationDto;
		}

		/// <summary>
		/// Produces the booking-list default view from a fixed column set with no module
		/// extensions. Positions are literal values from 0 to 11, so inserting a column means
		/// renumbering every entry after it by hand.
		/// </summary>
		private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForBookingListAsync(CancellationToken cancellationToken = default)
		{
			const TableType tableType = TableType.BookingList;

			// Insert table view configuration.
			TableViewConfigurationDto tableViewConfigurationDto = new TableViewConfigurationDto
			{
				Table = tableType,
				SortStatus = new TableSortStatusDto
				{
					Sortable = IsTableTypeSortable(tableType),
					Descending = false,
					SortedTableInformation = await GetTableInformationDescriptionAsync(
						new TableInformationDefinitionDto(TableInformationKey.BookingList_Date),
						cancellationToken)
				},
				InformationConfiguration = new List<TableInformationConfigurationDto>
				{
					new TableInformationConfigurationDto
					{
						// Every await in this initializer runs one at a time in written order.
						// Cancelling the token part way through ends the method before any
						// configuration is returned. The sort column BookingList_Date is also the
						// visible column at position 0.
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_Date),
							cancellationToken),
						Position = 0,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_BookedMinutes),
							cancellationToken),
						Position = 1,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_RecordedMinutes),
							cancellationToken),
						Position = 2,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.TimeBookingBookingType),
							cancellationToken),
						Position = 3,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_Type_ProjectTimeBlockTimeType_TimeType),
							cancellationToken),
						Position = 4,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_Customer),
							cancellationToken),
						Position = 5,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_ProjectTimeBlockBillingType_Billing),
							cancellationToken),
						Position = 6,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_TargetEAssistancePortal),
							cancellationToken),
						Position = 7,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_Comment),
							cancellationToken),
						Position = 8,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_RecorderUserName),
							cancellationToken),
						Position = 9,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_RecordingDateTime),
							cancellationToken),
						Position = 10,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(
							new TableInformationDefinitionDto(TableInformationKey.BookingList_RecordingUtcDifference),
							cancellationToken),
						Position = 11,
						Visible = false
					}
				}
			};

			// Of the twelve columns, seven start visible and five start hidden. The hidden ones
			// are booked minutes, recorded minutes, billing, recorder user name, recording
			// date-time and UTC difference.
			return tableViewConfigurationDto;
		}
	}
}
