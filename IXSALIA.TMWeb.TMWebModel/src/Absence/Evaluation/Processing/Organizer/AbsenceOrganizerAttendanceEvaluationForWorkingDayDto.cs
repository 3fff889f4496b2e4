/*
 * Attendance figures for one date: the relevant staff count, the attendant count and a relative
 * share, each set on its own with no derivation here.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class AbsenceOrganizerAttendanceEvaluationForWorkingDayDto
    {
        public Date Date { get; set; }

        public int AmountOfRelevantStaff { get; set; }

        public int AbsoluteAmountOfAttendantStaff { get; set; }

        public double RelativeAmountOfAttendantStaff { get; set; }
    }
}
