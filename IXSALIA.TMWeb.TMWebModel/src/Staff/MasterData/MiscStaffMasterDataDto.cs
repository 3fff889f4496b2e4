/*
 * Holds the remaining master data sections: occupation, qualification, optional contract type, and
 * any custom field values.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class MiscStaffMasterDataDto
	{
		public MiscStaffMasterDataDto()
		{
		}

		public string Occupation { get; set; }
		public string Qualification { get; set; }
		public ContractType? ContractType { get; set; }

		public IEnumerable<CustomStaffMasterDataValueDto> CustomStaffMasterDataValues { get; set; }
	}
}
