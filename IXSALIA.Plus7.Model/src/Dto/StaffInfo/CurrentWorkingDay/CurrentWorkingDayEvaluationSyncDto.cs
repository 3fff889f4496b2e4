/*
 * Evaluates the current working day with its date, a validity flag, the start of credited time,
 * total and break times, and the first and latest booking timestamps, each of them nullable.
 */
using System;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.CurrentWorkingDay
{
    public class CurrentWorkingDayEvaluationSyncDto
    {
        public Date.DateForSyncDto WorkingDay { get; set; }
        public bool IsValid { get; set; }

        public DateTimeOffset? StartOfCreditedWorkingTimes { get; set; }
        public long? TotalTime { get; set; }
        public long? BookedBreaks { get; set; }

        public DateTimeOffset? TimestampOfFirstTimeBooking { get; set; }
        public DateTimeOffset? TimestampOfLatestTimeBooking { get; set; }
    }
}
