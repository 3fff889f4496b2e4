/*
 * Change event for a staff holiday-region assignment, built either from a change type and DTO or
 * from new and old DTOs.
 */
namespace IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment
{
    public class HolidayRegionAssignmentToStaffChangedEvent : DtoChangedEvent<HolidayRegionAssignmentToStaffDto>
    {
        public HolidayRegionAssignmentToStaffChangedEvent(ChangedEventType changedEvent, HolidayRegionAssignmentToStaffDto dto) : base(changedEvent, dto)
        {
        }

        /// <summary>
        /// Passes the new and previous DTO to the base class, in that order.
        /// </summary>
        public HolidayRegionAssignmentToStaffChangedEvent(HolidayRegionAssignmentToStaffDto dto, HolidayRegionAssignmentToStaffDto oldDto) : base(dto, oldDto)
        {
        }
    }
}
