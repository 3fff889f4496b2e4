/*
 * Sums up one absence of a staff member across the evaluated days of its range: credited hours,
 * cause, first and last day, full day flag and the invalid time ranges with reasons. Both
 * constructors start with zero hours and empty collections; the id-taking one chains to the
 * default one so that setup is shared. The type keeps default reference equality, so dictionaries
 * keyed by it match only the same instance.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// One absence of a staff member summed up over all evaluated days of its day range.
    /// </summary>
    public class EvaluatedAbsenceForProcessingDto
    {
        public EvaluatedAbsenceForProcessingDto()
        {
            CreditedHours = TimeSpan.Zero;
            WorkingDayValidityTypesForTimeRanges = new Dictionary<ITimeFrame, WorkingDayValidityType>();
            ValidityDetails = Enumerable.Empty<ValidityDetailType>();
        }

        public EvaluatedAbsenceForProcessingDto(long id, AbsenceCalculationBaseSourceDto absenceCalculationBaseSource)
            : this()
        {
            // Id is held apart from AbsenceCalculationBaseSource.BaseId; nothing here ties the two
            // together.
            Id = id;
            AbsenceCalculationBaseSource = absenceCalculationBaseSource;
        }

        public long Id { get; set; }

        public AbsenceCalculationBaseSourceDto AbsenceCalculationBaseSource { get; set; }

        public StaffDto Staff { get; set; }

        public MinimumAbsenceCauseDto AbsenceCause { get; set; }

        public TimeSpan CreditedHours { get; set; }

        public Date FirstDay { get; set; }

        public Date LastDay { get; set; }

        public bool IsFullDayAbsence { get; set; }

        /// <summary>
        /// Time ranges inside the absence whose working days are not valid, with the reason.
        /// </summary>
        public IDictionary<ITimeFrame, WorkingDayValidityType> WorkingDayValidityTypesForTimeRanges { get; set; }

        public IEnumerable<ValidityDetailType> ValidityDetails { get; set; }
    }
}
