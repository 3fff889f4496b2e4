/*
 * Evaluates the last working day with its date and validity flag, then nullable long values for
 * booked time, breaks, corrections, absence, allocated time, booked time after breaks and
 * corrections, and carry-over working time.
 */
namespace IXSALIA.Plus7.Model.Dto.StaffInfo.LastWorkingDay
{
    public class LastWorkingDayEvaluationSyncDto
    {
        public Date.DateForSyncDto WorkingDay { get; set; }
        public bool IsValid { get; set; }

        public long? BookedWorkingDay { get; set; }
        public long? BookedBreaks { get; set; }
        public long? BreakCorrection { get; set; }
        public long? MiscCorrection { get; set; }

        public long? Absence { get; set; }
        public long? AllocatedTime { get; set; }

        public long? BookedWorkingDayAfterBreaksAndCorrections { get; set; }

        public long? CarryOverWorkingTime { get; set; }
    }
}
