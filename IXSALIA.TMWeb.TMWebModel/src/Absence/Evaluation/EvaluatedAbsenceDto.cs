using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation
{
    /// <summary>
    /// Result of evaluating one absence on one working day of a staff member.
    /// </summary>
    public class EvaluatedAbsenceDto
    {
        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public AbsenceDto Absence { get; set; }

        public AbsenceDayEvaluationResultType DayEvaluation { get; set; }

        public TimeSpan CreditedHours { get; set; }

        public bool IsFullDayAbsence => DayEvaluation == AbsenceDayEvaluationResultType.Full;
    }
}
