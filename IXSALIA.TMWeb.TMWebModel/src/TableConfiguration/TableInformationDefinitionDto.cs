/*
 * Identifies one table column by a key plus an optional numeric sub key.
 */
namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	public class TableInformationDefinitionDto
	{
		public TableInformationDefinitionDto()
		{
		}

		public TableInformationDefinitionDto(TableInformationKey key)
		{
			Key = key;
		}

		public TableInformationKey Key { get; set; }
		public long SubKey { get; set; }

		/// <summary>
		/// A sub key of 0, the default, counts as not set.
		/// </summary>
		public bool IsSubKeySet => SubKey != 0;
	}
}
