using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	/// <summary>
	/// Base class for table configurations
	/// </summary>
	public abstract class TableConfigurationDto
	{
		/// <summary>
		/// Defaults guarantee non-null SortStatus and InformationConfiguration, so subclasses can
		/// add to the list at once.
		/// </summary>
		protected TableConfigurationDto()
		{
			InformationConfiguration = new List<TableInformationConfigurationDto>();
			SortStatus = new TableSortStatusDto();
			// Unknown until a concrete table is assigned.
			Table = TableType.Unknown;
		}

		/// <summary>
		/// Type of table
		/// </summary>
		public TableType Table { get; set; }

		/// <summary>
		/// The sort status of table configuration
		/// </summary>
		public TableSortStatusDto SortStatus { get; set; }

		/// <summary>
		/// collection of <see cref="TableInformationConfigurationDto"/> defining the view of a table
		/// </summary>
		public IList<TableInformationConfigurationDto> InformationConfiguration { get; set; }
	}
}
