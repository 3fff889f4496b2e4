using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// Credited hours of all absences of one absence cause.
    /// </summary>
    public class CreditedHoursForAbsencesOfAbsenceCauseDto
    {
        public MinimumAbsenceCauseDto AbsenceCause { get; set; }

        public TimeSpan CreditedHours { get; set; }
    }
}
