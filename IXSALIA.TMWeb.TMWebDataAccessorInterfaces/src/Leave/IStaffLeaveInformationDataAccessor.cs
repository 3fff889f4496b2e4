using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave
{
    /// <summary>
    /// Data accessor for the leave information of staffs.
    /// </summary>
    public interface IStaffLeaveInformationDataAccessor
    {
        /// <summary>
        /// Gets the leave information of the staffs with the passed ids for the passed years.
        /// </summary>
        /// <param name="staffIds">The ids of the staffs to get their leave information.</param>
        /// <param name="years">All years to get leave information for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The leave information of the staffs for the passed years.</returns>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IEnumerable<long> staffIds, IYearFrame years,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the leave information of the staff with the passed id for the passed years.
        /// </summary>
        /// <param name="staffId">The id of the staff to get its leave information.</param>
        /// <param name="years">All years to get leave information for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The leave information of the staff for the passed years.</returns>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(long staffId, IYearFrame years,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the leave information of the staff with the passed id for the passed years.
        /// </summary>
        /// <param name="staffId">The id of the staff to get its leave information.</param>
        /// <param name="year">The year to get leave information for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The leave information of the staff for the passed year.</returns>
        Task<StaffLeaveInformationDto> GetStaffLeaveInformationAsync(long staffId, Eq3Year year,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the leave information of all staffs for the passed year.
        /// </summary>
        /// <param name="year">The year to get leave information for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The leave information of all staffs for the passed year.</returns>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(Eq3Year year, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the leave information of all staffs for the passed years.
        /// </summary>
        /// <param name="years">All years to get leave information for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The leave information of all staffs for the passed years.</returns>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IYearFrame years, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Updates the leave information of a staff.
        /// (Does not work on computed leave fields of the passed DTO.)
        /// </summary>
        /// <param name="staffLeaveInformationToUpdate">The updated information.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The updated leave information of the staff.</returns>
        Task<StaffLeaveInformationDto> UpdateStaffLeaveInformationAsync(StaffLeaveInformationDto staffLeaveInformationToUpdate,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Updates the leave information of the staff for an entire enumeration in bulk mode.
        /// (Does not work on computed leave fields of the passed DTOs.)
        /// </summary>
        /// <param name="staffLeaveInformationToUpdate">The updated information.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The updated leave information of the staff.</returns>
        Task<IEnumerable<StaffLeaveInformationDto>> UpdateStaffLeaveInformationAsync(IEnumerable<StaffLeaveInformationDto> staffLeaveInformationToUpdate,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Resets the basic leave entitlement (with optional special leave entitlement) for the passed staff in the year or all following.
        /// </summary>
        /// <param name="staffId">The id of the staff to reset its leave entitlement back to default.</param>
        /// <param name="startYear">The start year of the reset.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task ResetBasicLeaveEntitlementForStaffAsync(long staffId, Eq3Year startYear, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Resets the basic leave entitlement (with optional special leave entitlement) for the passed staffs in the year or all following.
        /// </summary>
        /// <param name="staffIds">The ids of the staffs to reset their leave entitlement back to default.</param>
        /// <param name="startYear">The start year of the reset.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task ResetBasicLeaveEntitlementForStaffAsync(IEnumerable<long> staffIds, Eq3Year startYear, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the earliest and latest calculated leave of the staffs with the passed ids.
        /// </summary>
        /// <param name="staffIds">The ids of the staffs.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The earliest and latest calculated leave of the staffs.</returns>
        Task<IEnumerable<EarliestAndLatestCalculatedLeaveOfStaffDto>> GetEarliestAndLatestCalculatedLeaveOfStaffAsync(IEnumerable<long> staffIds,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
