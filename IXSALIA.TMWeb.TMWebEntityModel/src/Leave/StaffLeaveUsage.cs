/*
 * Holds how one year's leave was used, as columns of the owning leave information row. It is built
 * from a DTO and copied back member for member in ToDto.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebEntityModel.Leave
{
    /// <summary>
    /// How a staff member's leave of a year was used, stored as columns of the leave information.
    /// Null values are not yet calculated.
    /// </summary>
    [ComplexType]
    public class StaffLeaveUsage
    {
        public StaffLeaveUsage()
        {
        }

        public StaffLeaveUsage(StaffLeaveUsageDto dto)
        {
            // A null DTO leaves taken, planned and residual leave null (not yet calculated), and
            // the paid-off, expired and taken-over amounts 0.
            if (dto == null)
            {
                return;
            }

            TakenLeave = dto.TakenLeave;
            PlannedLeave = dto.PlannedLeave;
            ResidualLeave = dto.ResidualLeave;
            PaidOffLeave = dto.PaidOffLeave;
            ExpiredLeave = dto.ExpiredLeave;
            TakenOverLeave = dto.TakenOverLeave;
        }

        public double? TakenLeave { get; set; }

        public double? PlannedLeave { get; set; }

        public double? ResidualLeave { get; set; }

        /// <summary>
        /// These three are not nullable, so they always read as a number, 0 by default.
        /// </summary>
        public double PaidOffLeave { get; set; }

        public double ExpiredLeave { get; set; }

        public double TakenOverLeave { get; set; }

        public StaffLeaveUsageDto ToDto()
        {
            return new StaffLeaveUsageDto
            {
                TakenLeave = TakenLeave,
                PlannedLeave = PlannedLeave,
                ResidualLeave = ResidualLeave,
                PaidOffLeave = PaidOffLeave,
                ExpiredLeave = ExpiredLeave,
                TakenOverLeave = TakenOverLeave
            };
        }
    }
}
