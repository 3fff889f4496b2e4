using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday
{
    /// <summary>
    /// Data accessor for the manipulation of holiday definitions.
    /// </summary>
    public interface IHolidayDefinitionDataAccessor : IDisposable
    {
        /// <summary>
        /// Creates a new holiday definition.
        /// </summary>
        /// <param name="holidayDefinition">The holiday definition to create.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The newly created holiday definition.</returns>
        Task<HolidayDefinitionDto> CreateHolidayDefinitionAsync(HolidayDefinitionDto holidayDefinition, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets all or the holiday definitions of one specific holiday region by the passed holiday region id.
        /// </summary>
        /// <param name="holidayRegionId">
        /// The id of the holiday region to get its holiday definitions.
        /// (If no id is passed, all known holiday definitions are returned.)
        /// (DEPRECATED: If now id is passed (Is NULL), only holiday definitions without holiday region are returned. Use this to get general holidays which are valid for all).
        /// </param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// Holiday definitions of the holiday region with the passed id.
        /// (All known holiday definitions if no id is passed.)
        /// (DEPRECATED: No holiday is returned if no id is passed.)
        /// </returns>
        Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsAsync(long? holidayRegionId = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the holiday definitions of several holiday region by the passed holiday region ids.
        /// (No holiday definitions are returned if the empty enumeration is passed.)
        /// </summary>
        /// <param name="holidayRegionIds">
        /// The ids of the holiday regions to get their holiday definitions.
        /// (Empty enumeration is allowed. No holiday definitions are returned for the empty enumeration.)
        /// </param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>All holiday definitions of the holiday regions, identified by the ids in the passed enumeration.</returns>
        Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForRegionsAsync(IEnumerable<long> holidayRegionIds,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the holiday definition with the passed id.
        /// </summary>
        /// <param name="id">The id of the holiday definition.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The holiday definition with the passed id.</returns>
        Task<HolidayDefinitionDto> GetHolidayDefinitionAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the holiday definitions of the holiday region with the passed id matching the passed day of the month.
        /// </summary>
        /// <param name="month">The number of the month in range 1 to 12.</param>
        /// <param name="day">The number of the day in the specified month, in range 1 to number of days in the month.</param>
        /// <param name="holidayRegionId">The id of the holiday region.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The holiday definitions if possible.
        /// NULL if no holiday definitions matches the passed day of the month OR is in the passed holiday region.
        /// </returns>
        Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForDayAsync(int month, int day, long? holidayRegionId = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether a definition matching the passed day of the month and in the passed holiday region is already available or not.
        /// </summary>
        /// <param name="month">The number of the month in range 1 to 12.</param>
        /// <param name="day">The number of the day in the specified month, in range 1 to number of days in the month.</param>
        /// <param name="holidayRegionId">The id of the holiday region.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsHolidayDefinitionAvailableForDayAsync(int month, int day, long? holidayRegionId = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether some data are available or not.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsAnyHolidayDefinitionExistingAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether some data in the passed holiday region are available or not.
        /// </summary>
        /// <param name="holidayRegionId">The id of the holiday region to get its holiday definitions.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsAnyHolidayDefinitionInRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Edits the holiday definition matching the passed holiday definition.
        /// </summary>
        /// <param name="holidayDefinitionToEdit">The holiday definition to edit.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The updated holiday definition.</returns>
        Task<HolidayDefinitionDto> EditHolidayDefinitionAsync(HolidayDefinitionDto holidayDefinitionToEdit,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes all holiday definitions.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task DeleteAllHolidayDefinitionsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes the holiday definition with the passed id.
        /// </summary>
        /// <param name="id">The id of holiday definition to delete.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The deleted holiday definition or null, if no definition with the id was found.</returns>
        Task<HolidayDefinitionDto> DeleteHolidayDefinitionAsync(long id, CancellationToken cancellationToken = default(CancellationToken));
    }
}
