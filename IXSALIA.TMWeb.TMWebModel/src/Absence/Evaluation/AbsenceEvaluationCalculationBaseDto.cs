using IXSALIA.TMWeb.TMWebModel.Holiday;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation
{
    /// <summary>
    /// Everything the absence evaluation of one working day of one staff member needs.
    /// </summary>
    public class AbsenceEvaluationCalculationBaseDto
    {
        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public IEnumerable<AbsenceDto> Absences { get; set; }

        /// <summary>
        /// Allocated time as configured in the relevant work schedule.
        /// </summary>
        public TimeSpan ConfiguredAllocatedTime { get; set; }

        public TimeSpan? CreditedTimeForAbsencesAndHolidays { get; set; }

        /// <summary>
        /// Allocated time after the evaluation of the working day, e.g. reduced on holidays.
        /// </summary>
        public TimeSpan EvaluatedAllocatedTime { get; set; }

        public TimeSpan TotalTime { get; set; }

        public bool IsDaySeenAsWorkingDay { get; set; }

        public bool AreTimeBookingsAvailableOnWorkingDay { get; set; }

        public HolidayEvaluationDto HolidayEvaluation { get; set; }
    }
}
