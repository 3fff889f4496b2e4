using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment
{
    /// <summary>
    /// This is the shared base for assignment models. An assignment only has a start day and stays
    /// open-ended until it is replaced or removed.
    /// </summary>
    public abstract class BaseHolidayRegionAssignmentToStaffDto
    {
        /// <summary>
        /// The id of the staff for which the <see cref="HolidayRegion"/> is assigned.
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// The first day on which the <see cref="HolidayRegion"/> is assigned for.
        /// </summary>
        /// <remarks>
        /// The end property of this dto <see cref="HolidayRegionAssignmentToStaffDto"/>is always the DateTime.MaxValue and not modifiable from external application.
        /// This mean an HolidayRegionAssignment-state stay active until HRA-state was removed or the staff overall is closed
        /// </remarks>
        public Date Start { get; set; }
    }

    /// <summary>
    /// A holiday region assignment.
    /// A holiday region assignment is usable as a
    /// snapshot of a state of an active <see cref="AssignedHolidayRegionsOfStaffDto"/> of an employee.
    /// </summary>
    public class HolidayRegionAssignmentToStaffDto : BaseHolidayRegionAssignmentToStaffDto
    {
        /// <summary>
        /// The id of the <see cref="HolidayRegionAssignmentToStaffDto"/>
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The assoziated <see cref="HolidayRegion"/> for the staff member the from <see cref="BaseHolidayRegionAssignmentToStaffDto.Start"/> period is.
        /// </summary>
        public HolidayRegionDto? HolidayRegion { get; set; }
    }

    /// <summary>
    /// This model is for creating an assignment. It refers to the region by id only, whereas
    /// HolidayRegionAssignmentToStaffDto carries the full region.
    /// </summary>
    public class CreateHolidayRegionAssignmentToStaffDto : BaseHolidayRegionAssignmentToStaffDto
    {
        /// <summary>
        /// Represents a holiday region
        /// </summary>
        public long HolidayRegionId { get; set; }
    }
}
