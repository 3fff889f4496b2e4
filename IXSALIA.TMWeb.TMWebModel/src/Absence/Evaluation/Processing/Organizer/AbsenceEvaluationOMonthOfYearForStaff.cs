using IXSALIA.TMWeb.TMWebModel.Calculation;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// One month of the absence evaluation of a year with its days in date order.
    /// </summary>
    public class AbsenceEvaluationOMonthOfYearForStaff
    {
        public MonthDefinitionDto MonthDefinition { get; set; }

        public List<DayOfAbsenceEvaluationForYear> Days { get; set; } = new List<DayOfAbsenceEvaluationForYear>();
    }
}
