/*
 * Reports credited working time for one working day: a validity flag, nullable total and absence
 * times, and the list of evaluated absences for that day.
 */
using System.Collections.Generic;
using IXSALIA.Plus7.Model.Dto.Absence;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.CreditedWorkingTimes
{
    public class CreditedWorkingTimesOnWorkingDaySyncDto
    {
        public Date.DateForSyncDto WorkingDay { get; set; }
        public bool IsValid { get; set; }

        public long? TotalTime { get; set; }
        public long? AbsenceTime { get; set; }

        public IEnumerable<EvaluatedAbsenceSyncDto> EvaluatedAbsences { get; set; }
    }
}
