/*
 * Holds the summed times, the premium evaluation and the reason of invalidity for one week,
 * identified by year and week number.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.Week
{
    public class EvaluatedWeekDto
    {
        public int Year { get; }

        public int WeekOfYear { get; }

        public EvaluatedWeekDto(int year, int weekOfYear)
        {
            this.Year = year;
            this.WeekOfYear = weekOfYear;
        }

        public TimeSpan TotalTime { get; set; }

        public TimeSpan TotalAbsenceTime { get; set; }

        public SummedPremiumEvaluationDto PremiumEvaluation { get; set; }

        public WorkingDayValidityType ReasonOfInvalidity { get; set; }


        /// <summary>
        /// A week is valid only when its reason of invalidity is Valid.
        /// </summary>
        public bool IsValid => this.ReasonOfInvalidity == WorkingDayValidityType.Valid;
    }
}
