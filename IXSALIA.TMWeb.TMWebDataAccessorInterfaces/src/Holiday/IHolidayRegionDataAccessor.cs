using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday
{
    /// <summary>
    /// Data accessor for the manipulation of holiday regions.
    /// </summary>
    public interface IHolidayRegionDataAccessor
    {
        /// <summary>
        /// Gets all holiday regions.
        /// </summary>
        Task<IEnumerable<HolidayRegionDto>> GetHolidayRegionsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the holiday region with the passed id.
        /// </summary>
        /// <param name="id">The id of the holiday region.</param>
        Task<HolidayRegionDto> GetHolidayRegionAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Creates a new holiday region.
        /// </summary>
        /// <param name="holidayRegionToCreate">The holiday region to create.</param>
        Task<HolidayRegionDto> CreateHolidayRegionAsync(CreateHolidayRegionDto holidayRegionToCreate, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Edits a holiday region.
        /// </summary>
        /// <param name="holidayRegionToEdit">The holiday region to edit.</param>
        Task<HolidayRegionDto> EditHolidayRegionAsync(EditHolidayRegionDto holidayRegionToEdit, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes the holiday region with the specified id.
        /// </summary>
        /// <param name="id">The id of the holiday region to delete.</param>
        /// <returns>The deleted holiday region or null, if no holiday region with the passed id was found.</returns>
        /// <remarks>
        /// HolidayRegion can only deleted if no staff is assigned to it.
        /// Default Holiday region cannot be deleted.
        /// </remarks>
        Task<HolidayRegionDto> DeleteHolidayRegionAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the id of the default holiday region.
        /// </summary>
        /// <returns>The id of the default holiday region or null if no default holiday region is set up.</returns>
        Task<long?> GetIdOfDefaultHolidayRegionAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether the holiday region with the passed id exits or not.
        /// </summary>
        /// <param name="holidayRegionId">The id of the holiday region.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsHolidayRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether the holiday region with the passed id is assigned to any staff.
        /// </summary>
        /// <param name="holidayRegionId">The id of the holiday region to test.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Whether the holiday region with the passed id is assigned to any staff or not.</returns>
        Task<bool> IsAssignedAsync(long holidayRegionId, CancellationToken cancellationToken = default(CancellationToken));
    }
}
