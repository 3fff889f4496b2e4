using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region.Assignment;

namespace IXSALIA.TMWeb.TMWebEntityModel.Holiday
{
    /// <summary>
    /// From Start on the staff member has the holidays of the region, until the next assignment
    /// starts. A missing region means no holidays.
    /// </summary>
    [Table("HolidayRegionAssignmentToStaff")]
    public class HolidayRegionAssignmentToStaffEntity
    {
        public HolidayRegionAssignmentToStaffEntity()
        {
        }

        public HolidayRegionAssignmentToStaffEntity(CreateHolidayRegionAssignmentToStaffDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            HolidayRegionId = dto.HolidayRegionId;
            Start = dto.Start.DateTime;
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public long? HolidayRegionId { get; set; }

        public virtual HolidayRegionEntity HolidayRegion { get; set; }

        /// <summary>
        /// The first day of the assignment, kept in the column the table was created with.
        /// </summary>
        [Column("EffectiveUntilDate")]
        public DateTime Start { get; set; }

        public HolidayRegionAssignmentToStaffDto ToDto()
        {
            return new HolidayRegionAssignmentToStaffDto
            {
                Id = Id,
                StaffId = StaffId,
                Start = Start.ToItensoDate(),
                HolidayRegion = HolidayRegion?.ToDto()
            };
        }

        public BasicHolidayRegionAssignmentToStaffDto ToBasicDto()
        {
            return new BasicHolidayRegionAssignmentToStaffDto
            {
                Id = Id,
                HolidayRegionId = HolidayRegionId,
                StaffId = StaffId,
                Start = Start.ToItensoDate()
            };
        }
    }
}
