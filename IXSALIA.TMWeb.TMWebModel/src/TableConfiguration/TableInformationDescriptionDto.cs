/*
 * Wraps a column definition so it can be described in a table configuration.
 */
namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	public class TableInformationDescriptionDto
	{
		public TableInformationDescriptionDto()
		{
		}

		public TableInformationDefinitionDto Definition { get; set; }
	}
}
