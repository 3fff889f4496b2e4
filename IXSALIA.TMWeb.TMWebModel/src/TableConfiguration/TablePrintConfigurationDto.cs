/*
 * A print configuration gets the base defaults: an empty column list, a new sort status and an
 * Unknown table type.
 */
namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	public class TablePrintConfigurationDto : TableConfigurationDto
	{
		public TablePrintConfigurationDto()
		{
		}
	}
}
