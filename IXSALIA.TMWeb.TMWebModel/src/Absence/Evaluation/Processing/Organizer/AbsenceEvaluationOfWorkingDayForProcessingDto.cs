using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// The absence evaluation of one working day of a staff member, grouped by absence cause.
    /// </summary>
    public class AbsenceEvaluationOfWorkingDayForProcessingDto
    {
        public Date WorkingDay { get; set; }

        public StaffDto Staff { get; set; }

        public WorkingDayValidityType ReasonOfWorkingDayInvalidity { get; set; }

        public TimeSpan SummedCreditedTime { get; set; }

        public IDictionary<MinimumAbsenceCauseDto, EvaluationOfAbsencesForProcessingDto> EvaluatedAbsences { get; set; }
    }
}
