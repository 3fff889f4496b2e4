/*
 * One date in the absence organizer, with its validity, its holiday appraisals and the day
 * evaluation result for each evaluated absence on that date.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    public class AbsenceOrganizerWorkingDayDto
    {
        /// <summary>
        /// Both sequences start empty rather than null, so readers can enumerate them without a
        /// null check unless a caller assigns null.
        /// </summary>
        public IEnumerable<ValidityDetailType> ValidityDetails { get; set; } =
            Enumerable.Empty<ValidityDetailType>();

        public IEnumerable<HolidayAppraisal> HolidayAppraisals { get; set; } = Enumerable.Empty<HolidayAppraisal>();

        public Date Date { get; set; }

        public WorkingDayValidityType WorkingDayValidity { get; set; }

        public bool IsValid { get; set; }

        public bool? IsWorkingDay { get; set; }

        /// <summary>
        /// Unlike the two sequences above, this dictionary has no initializer and is null until it
        /// is assigned.
        /// </summary>
        public IDictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType>
            AbsenceDayEvaluationTypePerEvaluatedAbsence
            { get; set; }
    }
}
