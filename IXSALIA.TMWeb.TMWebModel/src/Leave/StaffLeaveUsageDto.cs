namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// Leave usage of a year in days; taken, planned and residual may be null.
    /// </summary>
    public class StaffLeaveUsageDto
    {
        public StaffLeaveUsageDto()
        {
        }

        public StaffLeaveUsageDto(StaffLeaveUsageDto staffLeaveUsage)
        {
            TakenLeave = staffLeaveUsage.TakenLeave;
            PlannedLeave = staffLeaveUsage.PlannedLeave;
            ResidualLeave = staffLeaveUsage.ResidualLeave;
            PaidOffLeave = staffLeaveUsage.PaidOffLeave;
            ExpiredLeave = staffLeaveUsage.ExpiredLeave;
            TakenOverLeave = staffLeaveUsage.TakenOverLeave;
        }

        public double? TakenLeave { get; set; }

        public double? PlannedLeave { get; set; }

        public double? ResidualLeave { get; set; }

        public double PaidOffLeave { get; set; }

        public double ExpiredLeave { get; set; }

        /// <summary>
        /// Residual leave taken over into the following year.
        /// </summary>
        public double TakenOverLeave { get; set; }
    }
}
