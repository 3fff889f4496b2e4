/*
 * Names one custom master data field by its numeric id.
 */
namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class CustomStaffMasterDataDefinitionDto
	{
		public CustomStaffMasterDataDefinitionDto()
		{
		}

		public long Id { get; set; }
		public string Name { get; set; }
	}
}
