namespace IXSALIA.Plus7.Model.Dto.StaffInfo.Leave
{
    public class LeaveUsageInformationSyncDto
    {
        /// <summary>
        ///     The taken leave can only be null if the leave is not being calculated.
        /// </summary>
        public double? TakenLeave { get; set; }

        /// <summary>
        ///     The planned leave can only be null if the leave is not being calculated.
        /// </summary>
        public double? PlannedLeave { get; set; }

        /// <summary>
        ///     The residual leave is always set, even if the leave is not being calculated.
        /// </summary>
        public double? ResidualLeave { get; set; }

        /// <summary>
        /// Not nullable, so they read as 0 when nothing applies.
        /// </summary>
        public double PaidOffLeave { get; set; }
        public double ExpiredLeave { get; set; }
        public double TakenOverLeave { get; set; }
    }
}
