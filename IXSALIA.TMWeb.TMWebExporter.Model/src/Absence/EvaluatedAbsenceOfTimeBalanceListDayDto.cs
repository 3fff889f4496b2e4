/*
 * Holds one day's evaluated absence: the hours credited for it, how the day was evaluated and the
 * abbreviation of the absence cause.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Absence
{
    public class EvaluatedAbsenceOfTimeBalanceListDayDto
    {
        public EvaluatedAbsenceOfTimeBalanceListDayDto() { }
        public TimeSpan CreditedHours { get; set; }
        public AbsenceDayEvaluationResultType DayEvaluation { get; set; }
        public System.String AbsenceCauseAbbreviation { get; set; }
    }
}
