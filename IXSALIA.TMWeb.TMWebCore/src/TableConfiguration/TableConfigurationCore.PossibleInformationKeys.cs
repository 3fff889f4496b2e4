namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
	using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
	using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	public partial class TableConfigurationCore : ITableConfigurationCore
	{
		/// <summary>
		/// Returns the keys a configuration of the table type may hold: the keys of its predefined
		/// view, the layout AdjustTableConfiguration completes and trims stored configurations to.
		/// A key used with several sub keys is returned once; a type without a predefined view has
		/// no possible keys.
		/// </summary>
		public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
		{
			// The layout is built asynchronously; Task.Run keeps the wait off the caller's
			// synchronization context.
			var predefinedConfiguration = Task.Run(() => this.GetPredefinedTableViewConfigurationAsync(tableType)).GetAwaiter().GetResult();

			if (predefinedConfiguration == null)
			{
				return Enumerable.Empty<TableInformationKey>();
			}

			return predefinedConfiguration.InformationConfiguration
				.Select(informationConfiguration => informationConfiguration.InformationDescription.Definition.Key)
				.Distinct()
				.ToList();
		}
	}
}
