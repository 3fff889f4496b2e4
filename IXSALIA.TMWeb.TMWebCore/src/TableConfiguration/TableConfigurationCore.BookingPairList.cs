/*
 * Builds the default view configuration for the booking pair list table, used when no other
 * configuration is available for it. The method creates a new configuration object holding the
 * table type, a sort status and an ordered list of column entries. Each column's description comes
 * from an awaited GetTableInformationDescriptionAsync lookup, and the same cancellation token is
 * passed to every lookup. The awaits inside the object initializers run one after another, in the
 * order they are written, so the sort column is resolved first and the columns follow from
 * position 0 up to 17.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebTransaction;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
	/// <summary>
	/// Contains the core table configuration functionalities.
	/// </summary>
	public partial class TableConfigurationCore : ITableConfigurationCore
	{
		/// <summary>
		/// Returns ascending sorting on the payment category column, with 18 columns of which only
		/// four are visible: positions 0, 1, 5 and 12. The sortable flag comes from
		/// IsTableTypeSortable, but the sort column is filled in either way, so a table that cannot
		/// be sorted still carries a sort column.
		/// </summary>
		private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForBookingPairListAsync(CancellationToken cancellationToken = default)
		{
			// A single local feeds both the Table property and the sortability check, so the two
			// cannot refer to different table types.
			var table = TableType.BookingPairList;
			// Descending is false, so the default sort is ascending. The sort key
			// BPLCategoryPAYPROF also appears as the visible column at position 5, so by default
			// the table is sorted by a column that is shown.
			var tableViewConfiguration = new TableViewConfigurationDto
			{
				Table = table,
				SortStatus = new TableSortStatusDto
				{
					Sortable = IsTableTypeSortable(table),
					Descending = false,
					SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryPAYPROF), cancellationToken)
				},
				InformationConfiguration = new List<TableInformationConfigurationDto>
				{
					new TableInformationConfigurationDto
					{
						// Positions are given explicitly and match the list order, running 0 to 17
						// with no gaps. When adding, removing or moving a column, keep the
						// positions unique and in step with the list order. Columns with Visible
						// set to false are still part of the configuration and keep their
						// positions; they are only hidden by default.
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryWITHTKNOWNGUESTCODE), cancellationToken),
						Position = 0,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryNONFINBILLPROF), cancellationToken),
						Position = 1,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryFINANCIALBILLPROF), cancellationToken),
						Position = 2,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryCOOPBILLPROF), cancellationToken),
						Position = 3,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryNONCOOPBILLPROF), cancellationToken),
						Position = 4,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryPAYPROF), cancellationToken),
						Position = 5,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryPRIVATINVOICEPROF), cancellationToken),
						Position = 6,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryPRIVATINVOICERECPIENTPROF), cancellationToken),
						Position = 7,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryPRIVATINVOICEEMAILRECPIENTPROF), cancellationToken),
						Position = 8,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCategoryPRIVATINVOICERPAPERERCIPIENTPROF), cancellationToken),
						Position = 9,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLGuestNAME), cancellationToken),
						Position = 10,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLGuestFIRSTNAME), cancellationToken),
						Position = 11,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLGuestTITEL), cancellationToken),
						Position = 12,
						Visible = true
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLGuestEMAIL), cancellationToken),
						Position = 13,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLGuestPHONENUMBERWITHCOUNTRYCODE), cancellationToken),
						Position = 14,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLGuestNATIONALITY), cancellationToken),
						Position = 15,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLCompanyNAME), cancellationToken),
						Position = 16,
						Visible = false
					},
					new TableInformationConfigurationDto
					{
						InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.BPLTravelAgencyNAME), cancellationToken),
						Position = 17,
						Visible = false
					}
				}
			};

			// A new instance is built on every call, so a caller can change the returned defaults
			// without affecting later calls.
			return tableViewConfiguration;
		}
	}
}
