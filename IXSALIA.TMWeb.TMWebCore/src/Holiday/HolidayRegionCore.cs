/*
 * Validates holiday-region requests and forwards them to the data accessor, which does the reading
 * and writing. Create and edit check the name length. Edit and delete also refuse the region the
 * accessor reports as default, and delete further refuses a region that is still assigned. All
 * checks run before the accessor call, so a rejected request changes nothing.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebException.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.Holiday
{
    public class HolidayRegionCore : IHolidayRegionCore
    {
        /// <summary>
        /// Names longer than this are rejected: a name of exactly 50 characters passes, and one of
        /// 51 throws.
        /// </summary>
        private const int maxNameLength = 50;
        private readonly IHolidayRegionDataAccessor holidayRegionDataAccessor;

        public HolidayRegionCore(IHolidayRegionDataAccessor holidayRegionDataAccessor)
        {
            this.holidayRegionDataAccessor = holidayRegionDataAccessor;
        }

        /// <summary>
        /// Only the name is validated here; unlike edit and delete, there is no default-region
        /// check.
        /// </summary>
        public Task<HolidayRegionDto> CreateHolidayRegionAsync(CreateHolidayRegionDto holidayRegionToCreate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayRegionToCreate);

            this.CheckCreateHolidayRegionDto(holidayRegionToCreate);

            return holidayRegionDataAccessor.CreateHolidayRegionAsync(holidayRegionToCreate, cancellationToken);
        }

        public Task<HolidayRegionDto> GetHolidayRegionAsync(long id, CancellationToken cancellationToken = default)
        {
            return holidayRegionDataAccessor.GetHolidayRegionAsync(id, cancellationToken);
        }

        public Task<IEnumerable<HolidayRegionDto>> GetHolidayRegionsAsync(CancellationToken cancellationToken = default)
        {
            return holidayRegionDataAccessor.GetHolidayRegionsAsync(cancellationToken);
        }

        public async Task<HolidayRegionDto> EditHolidayRegionAsync(EditHolidayRegionDto holidayRegionToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(holidayRegionToEdit);

            this.CheckEditHolidayRegionDto(holidayRegionToEdit);

            // Runs after the name check, so an overlong name on the default region reports the
            // name error first.
            await CheckIsNotDefaultRegionAsync(holidayRegionToEdit.Id, cancellationToken);

            HolidayRegionDto updatedHolidayRegion = await holidayRegionDataAccessor.EditHolidayRegionAsync(holidayRegionToEdit, cancellationToken);

            return updatedHolidayRegion;
        }

        public async Task<HolidayRegionDto> DeleteHolidayRegionAsync(long id, CancellationToken cancellationToken = default)
        {
            // The default check comes first, so deleting an assigned default region reports
            // CannotModifyDefaultHolidayRegionException rather than the assignment error.
            await CheckIsNotDefaultRegionAsync(id, cancellationToken);

            await CheckIsNotAssignedBeforeDeletingAsync(id, cancellationToken);

            HolidayRegionDto deletedHolidayRegion = await holidayRegionDataAccessor.DeleteHolidayRegionAsync(id, cancellationToken);

            return deletedHolidayRegion;
        }

        /// <summary>
        /// Signals absence by throwing HolidayRegionNotFoundException instead of returning a flag,
        /// and completes normally when the region exists.
        /// </summary>
        public async Task CheckIsHolidayRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default)
        {
            bool isHolidayRegionExisting = await holidayRegionDataAccessor.IsHolidayRegionExistingAsync(holidayRegionId, cancellationToken);

            if (!isHolidayRegionExisting)
            {
                throw new HolidayRegionNotFoundException(holidayRegionId);
            }
        }

        /// <summary>
        /// May yield null; GetAssignedHolidayRegionsAsync in the assignment core turns that into an
        /// InvalidOperationException.
        /// </summary>
        public Task<long?> GetIdOfDefaultHolidayRegionAsync(CancellationToken cancellationToken = default)
        {
            return holidayRegionDataAccessor.GetIdOfDefaultHolidayRegionAsync(cancellationToken);
        }

        #region Validation

        private void CheckCreateHolidayRegionDto(CreateHolidayRegionDto createDto)
        {
            CheckUtils.EnsureNotNull(createDto);

            this.CheckName(createDto.Name);
        }

        private void CheckEditHolidayRegionDto(EditHolidayRegionDto editDto)
        {
            CheckUtils.EnsureNotNull(editDto);

            this.CheckName(editDto.Name);
        }

        private void CheckName(string name)
        {
            // A null name fails here before Length is read; a rejected name is echoed in the
            // exception message.
            CheckUtils.EnsureNotNull(name);

            if (name.Length > maxNameLength)
            {
                throw new HolidayRegionInvalidException($"name \"{name}\" for holiday region is invalid");
            }
        }

        private async Task CheckIsNotDefaultRegionAsync(long holidayRegionId, CancellationToken cancellationToken = default)
        {
            long? idOfDefaultHolidayRegion = await holidayRegionDataAccessor.GetIdOfDefaultHolidayRegionAsync(cancellationToken);

            // Comparing a long with a long? gives false when no default id exists, so in that case
            // every region may be edited or deleted.
            if (holidayRegionId == idOfDefaultHolidayRegion)
            {
                throw new CannotModifyDefaultHolidayRegionException();
            }
        }

        private async Task CheckIsNotAssignedBeforeDeletingAsync(long holidayRegionId, CancellationToken cancellationToken = default)
        {
            // The accessor decides what counts as assigned; a true result blocks deletion and puts
            // the region id in the exception.
            bool isAssigned = await holidayRegionDataAccessor.IsAssignedAsync(holidayRegionId, cancellationToken);

            if (isAssigned)
            {
                throw new CannotDeleteAssignedHolidayRegionException(holidayRegionId);
            }
        }

        #endregion
    }
}
