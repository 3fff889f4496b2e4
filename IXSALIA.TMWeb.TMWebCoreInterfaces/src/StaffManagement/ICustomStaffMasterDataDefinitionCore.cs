/*
 * Declares create, read, edit and delete for custom staff master data definitions. Create and edit
 * both take a full CustomStaffMasterDataDefinitionDto, and every mutating call, delete included,
 * answers with a definition DTO.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement
{
	public interface ICustomStaffMasterDataDefinitionCore
	{
		Task<CustomStaffMasterDataDefinitionDto> CreateDefinitionAsync(
			CustomStaffMasterDataDefinitionDto definitionToCreate,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<CustomStaffMasterDataDefinitionDto>> GetDefinitionsAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		Task<CustomStaffMasterDataDefinitionDto> GetDefinitionAsync(
			long definitionId,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<CustomStaffMasterDataDefinitionDto> EditDefinitionAsync(
			CustomStaffMasterDataDefinitionDto definitionToEdit,
			CancellationToken cancellationToken = default(CancellationToken));

		Task<CustomStaffMasterDataDefinitionDto> DeleteDefinitionAsync(
			long definitionId,
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
