using System.Threading;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Holiday
{
    /// <summary>
    /// Data accessor for the manipulation of holiday region assignments.
    /// </summary>
    public interface IHolidayRegionAssignmentDataAccessor
    {
        /// <summary>
        /// Gets all holiday region assignments for the staff with the passed id.
        /// </summary>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The holiday region assignments.</returns>
        Task<IEnumerable<HolidayRegionAssignmentToStaffDto>> GetAllAssignmentsForStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the holiday region assignment with the specified id.
        /// </summary>
        /// <param name="assignmentId">The id of the holiday region assignment.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The holiday region assignment with the specified id or null if no assignment found.</returns>
        Task<HolidayRegionAssignmentToStaffDto> GetAssignmentAsync(long assignmentId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Creates a holiday region assignment for a staff.
        /// </summary>
        /// <param name="createDto">Contains the data necessary for creating a new assignment.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The created holiday region assignment.</returns>
        Task<HolidayRegionAssignmentToStaffDto> CreateAssignmentAsync(CreateHolidayRegionAssignmentToStaffDto createDto, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes the holiday region assignment with the specified id.
        /// </summary>
        /// <param name="assignmentId">The id of the holiday region assignment.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The deleted holiday region assignment or null if no assignment with the passed id found or if deleting assignment is not allowed.
        /// The holiday region assignment is NOT deleted if the staff with the assignment has
        /// at least one time booking in the time frame defined by the default holiday region of the assignment
        /// (if deleting the default holiday region does not change any leave days of the staff of the assignment).
        /// </returns>
        Task<HolidayRegionAssignmentToStaffDto> DeleteAssignmentAsync(long assignmentId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether an assignment for a staff and a special starting date already exists.
        /// </summary>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="start">The special start date.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Whether an assignment already exists or not.</returns>
        Task<bool> IsAssignmentExistingForStaffAndStartingDateAsync(long staffId, Date start, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the assignments of staffs identified by thir ids which start between the start and the end of the date frame.
        /// </summary>
        /// <param name="staffIds">The ids of the staffs.</param>
        /// <param name="dates">The date frame.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The assignments of the staffs.</returns>
        Task<IEnumerable<BasicHolidayRegionAssignmentToStaffDto>> GetRelevantAssignmentsAsync(IEnumerable<long> staffIds, IDateFrame dates, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the staffs with the passed holiday region ids.
        /// </summary>
        /// <param name="holidayRegionIds">The ids of the holiday regions.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A dictionary mapping the id of the staff to end date of assignment.</returns>
        Task<IDictionary<long, Date>> GetAssignedStaffAsync(IEnumerable<long> holidayRegionIds, CancellationToken cancellationToken = default(CancellationToken));
    }
}
