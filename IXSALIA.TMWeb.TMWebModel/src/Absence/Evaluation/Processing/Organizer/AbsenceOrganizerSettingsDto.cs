/*
 * Organizer settings, holding only the range of calendar months to cover.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class AbsenceOrganizerSettingsDto
    {
        public CalendarMonthRangeDto Months { get; set; }
    }
}
