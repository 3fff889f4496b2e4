/*
 * Describes one day within a month's absence evaluation: what each evaluated absence credits on
 * that day, how each is evaluated for the day, and whether the day is valid. Both dictionaries use
 * EvaluatedAbsenceForProcessingDto objects as keys, so one absence can be looked up in each. That
 * type keeps the default reference equality, so only the same instance finds an entry.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Converter;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// One day of the absence evaluation of a month. AllocatedTime, HolidayAppraisals and
    /// IsWorkingDay stay null on invalid days.
    /// </summary>
    public class DayOfAbsenceEvaluationForMonth
    {
        /// <summary>
        /// AllocatedTime, HolidayAppraisals and IsWorkingDay are not set here and so start null.
        /// </summary>
        public DayOfAbsenceEvaluationForMonth()
        {
            CreditedTimePerEvaluatedAbsence = new Dictionary<EvaluatedAbsenceForProcessingDto, TimeSpan>();
            AbsenceDayEvaluationTypePerEvaluatedAbsence = new Dictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType>();
            ValidityDetails = Enumerable.Empty<ValidityDetailType>();
        }

        [JsonConverter(typeof(DictionaryJsonConverter<EvaluatedAbsenceForProcessingDto, TimeSpan>))]
        public IDictionary<EvaluatedAbsenceForProcessingDto, TimeSpan> CreditedTimePerEvaluatedAbsence { get; set; }

        [JsonConverter(typeof(DictionaryJsonConverter<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType>))]
        public IDictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType> AbsenceDayEvaluationTypePerEvaluatedAbsence { get; set; }

        /// <summary>
        /// Null, as on invalid days, is distinct from TimeSpan.Zero, which means a day with no
        /// allocated time.
        /// </summary>
        public TimeSpan? AllocatedTime { get; set; }

        public IEnumerable<HolidayAppraisal> HolidayAppraisals { get; set; }

        /// <summary>
        /// Nullable so that an invalid day reports neither a working day nor a free day.
        /// </summary>
        public bool? IsWorkingDay { get; set; }

        public bool IsValid { get; set; }

        public WorkingDayValidityType ReasonOfInvalidity { get; set; }

        public IEnumerable<ValidityDetailType> ValidityDetails { get; set; }
    }
}
