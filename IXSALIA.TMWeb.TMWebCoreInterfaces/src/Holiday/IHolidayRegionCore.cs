/*
 * Declares holiday region management: creating, reading, listing, editing and deleting regions,
 * checking that a region exists, and fetching the id of the default region.
 */
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday
{
    public interface IHolidayRegionCore
    {
        Task<HolidayRegionDto> CreateHolidayRegionAsync(CreateHolidayRegionDto holidayRegionToCreate, CancellationToken cancellationToken = default);
        Task<HolidayRegionDto> GetHolidayRegionAsync(long id, CancellationToken cancellationToken = default);
        Task<IEnumerable<HolidayRegionDto>> GetHolidayRegionsAsync(CancellationToken cancellationToken = default);
        Task<HolidayRegionDto> EditHolidayRegionAsync(EditHolidayRegionDto holidayRegionToEdit, CancellationToken cancellationToken = default);
        Task<HolidayRegionDto> DeleteHolidayRegionAsync(long id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a Task with no result, so callers learn the outcome only from the task
        /// completing or faulting.
        /// </summary>
        Task CheckIsHolidayRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default);
        /// <summary>
        /// The id is nullable, so callers must handle the case where no default region id comes
        /// back.
        /// </summary>
        Task<long?> GetIdOfDefaultHolidayRegionAsync(CancellationToken cancellationToken = default);
    }
}
