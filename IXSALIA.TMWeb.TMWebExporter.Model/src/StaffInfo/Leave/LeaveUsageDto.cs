/*
 * Leave usage figures for the staff info export, matching the staff leave usage type: three
 * nullable amounts and three amounts that default to zero.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave
{
    public class LeaveUsageDto
    {
        public LeaveUsageDto()
        {
        }

        public double? TakenLeave { get; set; }

        public double? PlannedLeave { get; set; }

        public double? ResidualLeave { get; set; }

        public double PaidOffLeave { get; set; }

        public double ExpiredLeave { get; set; }

        public double TakenOverLeave { get; set; }
    }
}
