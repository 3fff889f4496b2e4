using IXSALIA.Library.Utils.Common;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	/// <summary>
	/// Class that defines the configuration of a view for a table
	/// </summary>
	public class TableViewConfigurationDto
		: TableConfigurationDto
	{
		public TableViewConfigurationDto()
		{
		}
		
		/// <summary>
		/// Adds additional table information configurations to the current ones
		/// </summary>
		/// <param name="tableInformationConfigurations">Collection of configurations to add</param>
		public void AddTableInformationConfigurations(IEnumerable<TableInformationConfigurationDto> tableInformationConfigurations)
		{
			// Fails fast on a null collection before anything is appended.
			CheckUtils.EnsureNotNull(tableInformationConfigurations);

			// Numbering continues from the last element's Position, not the highest one; for
			// last=4, three items get 5, 6 and 7.
			foreach (TableInformationConfigurationDto tableInformationConfiguration in tableInformationConfigurations)
			{
				// Last() throws if the list is empty, so this needs at least one existing
				// configuration.
				tableInformationConfiguration.Position = InformationConfiguration.Last().Position + 1;
				InformationConfiguration.Add(tableInformationConfiguration);
			}
		}
	}
}
