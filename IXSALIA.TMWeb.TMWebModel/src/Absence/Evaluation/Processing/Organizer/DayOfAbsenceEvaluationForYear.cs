/*
 * Holds one dated day of a year's absence evaluation: whether it is valid and why not, whether it
 * is a working day, its holiday appraisals and how each evaluated absence is evaluated on it.
 * Unlike the month day, it carries its own date and holds no credited time per absence.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Converter;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// One day of the absence evaluation of a year. IsWorkingDay stays null on invalid days.
    /// </summary>
    public class DayOfAbsenceEvaluationForYear
    {
        public DayOfAbsenceEvaluationForYear()
        {
            // Unlike the month variant, appraisals start as an empty list rather than null.
            HolidayAppraisals = new List<HolidayAppraisal>();
            AbsenceDayEvaluationTypePerEvaluatedAbsence = new Dictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType>();
            ValidityDetails = Enumerable.Empty<ValidityDetailType>();
        }

        public Date Date { get; set; }

        public bool IsValid { get; set; }

        public WorkingDayValidityType ReasonOfInvalidity { get; set; }

        public IEnumerable<ValidityDetailType> ValidityDetails { get; set; }

        public bool? IsWorkingDay { get; set; }

        public List<HolidayAppraisal> HolidayAppraisals { get; set; }

        /// <summary>
        /// Keys match only by reference, since EvaluatedAbsenceForProcessingDto keeps default
        /// equality.
        /// </summary>
        [JsonConverter(typeof(DictionaryJsonConverter<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType>))]
        public IDictionary<EvaluatedAbsenceForProcessingDto, AbsenceDayEvaluationResultType> AbsenceDayEvaluationTypePerEvaluatedAbsence { get; set; }
    }
}
