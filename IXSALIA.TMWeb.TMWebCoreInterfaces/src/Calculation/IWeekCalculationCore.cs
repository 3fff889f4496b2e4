using System;
using System.Collections.Generic;
using TimePeriodLibrary = Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebModel.Calculation.Week;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// IWeekCalculationCore.
    /// </summary>
    public interface IWeekCalculationCore
    {
        /// <summary>
        /// Berechnet die Zeiten einer Woche
        /// </summary>
        EvaluatedWeekDto CalculateWeek(WeekCalculationBaseDto weekCalculationBase);

        /// <summary>
        /// Berechnet die Zeit aller Anwesenheiten einer Woche
        /// </summary>
        TimeSpan CalculateTotalTimeOfWeek(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek);

        /// <summary>
        /// Berechnet die Zeit aller Abwesenheiten einer Woche
        /// </summary>
        TimeSpan CalculateTotalAbsenceTimeOfWeek(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek);

        /// <summary>
        /// Berechnet die Zuschlagsauswertungen
        /// </summary>
        SummedPremiumEvaluationDto CalculatePremiumEvaluations(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfWeek);
    }
}
