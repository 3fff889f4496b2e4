using System.Diagnostics.CodeAnalysis;
using Itenso.TimePeriod;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment
{
    /// <summary>
    /// Immutable representation "snapshot" of a state of assignment of an holiday region to a staff member.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BasicHolidayRegionAssignmentToStaffDto
    {
        /// <summary>
        /// The id of the <see cref="BasicHolidayRegionAssignmentToStaffDto"/>
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The id of <see cref="HolidayRegion"/> object under which the staff member is active with this holiday region assignment.
        /// </summary>
        public long? HolidayRegionId { get; set; }

        /// <summary>
        /// The id of the <see cref="Staff"/> object to which this holiday region assignment is assigned.
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// The first day on which this holiday region assignment is active.
        /// </summary>
        /// <remarks>
        /// The end property of this dto <see cref="BasicHolidayRegionAssignmentToStaffDto"/>is always the DateTime.MaxValue and not modifiable from external application.
        /// This mean an HolidayRegionAssignment-state stay active until HRA-state was removed or the staff overall is closed
        /// </remarks>
        public Date Start { get; set; }
    }
}
