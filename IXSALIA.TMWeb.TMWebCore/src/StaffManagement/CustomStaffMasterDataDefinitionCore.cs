namespace IXSALIA.TMWeb.TMWebCore.StaffManagement
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
    using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.StaffManagement;
    using IXSALIA.TMWeb.TMWebException.General;
    using IXSALIA.TMWeb.TMWebException.StaffManagement;
    using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

    /// <summary>
    /// handles the custom staff master data definitions
    /// </summary>
    public class CustomStaffMasterDataDefinitionCore : ICustomStaffMasterDataDefinitionCore
    {
        /// <summary>
        /// the maximal amount of possible definitions of the custom staff master data
        /// </summary>
        private const int maximalAmountOfDefinitions = 10;

        /// <summary>
        /// the data accessor
        /// </summary>
        private readonly ICustomStaffMasterDataDefinitionDataAccessor customStaffMasterDataDefinitionDataAccessor;

        /// <summary>
        /// initializes a new instance of the CustomStaffMasterDataDefinitionCore class
        /// </summary>
        /// <param name="customStaffMasterDataDefinitionDataAccessor"></param>
        public CustomStaffMasterDataDefinitionCore(ICustomStaffMasterDataDefinitionDataAccessor customStaffMasterDataDefinitionDataAccessor)
        {
            this.customStaffMasterDataDefinitionDataAccessor = customStaffMasterDataDefinitionDataAccessor;
        }

        /// <summary>
        /// creates a custom staff master data definition
        /// </summary>
        /// <param name="definitionToCreate"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<CustomStaffMasterDataDefinitionDto> CreateDefinitionAsync(CustomStaffMasterDataDefinitionDto definitionToCreate, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passing null as the excluded id checks the name against every existing definition.
            if (await this.customStaffMasterDataDefinitionDataAccessor.IsNameAlreadyUsedAsync(definitionToCreate.Name, null, cancellationToken))
            {
                throw new NameIsAlreadyUsedException();
            }

            // Rejects the new definition when it would make the count exceed ten; with ten already
            // stored, 10 + 1 > 10 fails. Both checks and the insert are separate calls, so
            // concurrent creates can pass them together.
            if (await this.customStaffMasterDataDefinitionDataAccessor.GetAmountOfDefinitionsAsync(cancellationToken) + 1 > maximalAmountOfDefinitions)
            {
                throw new CustomStaffMasterDataDefinitionLimitIsExceededException();
            }

            // Reached only when the name is free and there is room for one more definition.
            return await this.customStaffMasterDataDefinitionDataAccessor.CreateDefinitionAsync(definitionToCreate, cancellationToken);
        }

        /// <summary>
        /// gets the definitions
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<IEnumerable<CustomStaffMasterDataDefinitionDto>> GetDefinitionsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.customStaffMasterDataDefinitionDataAccessor.GetDefinitionsAsync(cancellationToken);
        }

        /// <summary>
        /// gets one definition
        /// </summary>
        /// <param name="definitionId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<CustomStaffMasterDataDefinitionDto> GetDefinitionAsync(long definitionId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.customStaffMasterDataDefinitionDataAccessor.GetDefinitionAsync(definitionId, cancellationToken);
        }

        /// <summary>
        /// edits the definition
        /// </summary>
        /// <param name="definitionToEdit"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<CustomStaffMasterDataDefinitionDto> EditDefinitionAsync(CustomStaffMasterDataDefinitionDto definitionToEdit, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The edited definition's own id is excluded, so keeping its current name is allowed
            // while taking another definition's name is not.
            if (await this.customStaffMasterDataDefinitionDataAccessor.IsNameAlreadyUsedAsync(definitionToEdit.Name, definitionToEdit.Id, cancellationToken))
            {
                throw new NameIsAlreadyUsedException();
            }

            return await this.customStaffMasterDataDefinitionDataAccessor.EditDefinitionAsync(definitionToEdit, cancellationToken);
        }

        /// <summary>
        /// deletes the definition
        /// </summary>
        /// <param name="definitionId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<CustomStaffMasterDataDefinitionDto> DeleteDefinitionAsync(long definitionId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // No checks before deleting; deleting frees a slot toward the limit of ten.
            return this.customStaffMasterDataDefinitionDataAccessor.DeleteDefinitionAsync(definitionId, cancellationToken);
        }
    }
}
