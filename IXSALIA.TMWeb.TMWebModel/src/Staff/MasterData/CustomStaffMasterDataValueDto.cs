/*
 * Holds one custom master data value as text, tagged with a definition id.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class CustomStaffMasterDataValueDto
	{
		public CustomStaffMasterDataValueDto()
		{
		}

		public long DefinitionId { get; set; }
		public string Value { get; set; }
	}
}
