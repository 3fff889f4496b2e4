/*
 * Holds one staff member's month of the absence evaluation: the evaluated absences as a list and
 * the per-day results keyed by date. The constructor sets both collections to empty ones, so
 * callers can add to them at once.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Converter;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// The absences of one staff member in one month with the evaluation of each day.
    /// </summary>
    public class AbsenceEvaluationOfMonthForStaff
    {
        public AbsenceEvaluationOfMonthForStaff(long staffId, MonthDefinitionDto monthDefinition)
        {
            StaffId = staffId;
            MonthDefinition = monthDefinition;
            Absences = new List<EvaluatedAbsenceForProcessingDto>();
            Days = new Dictionary<Date, DayOfAbsenceEvaluationForMonth>();
        }

        public long StaffId { get; set; }

        public MonthDefinitionDto MonthDefinition { get; set; }

        public IList<EvaluatedAbsenceForProcessingDto> Absences { get; set; }

        /// <summary>
        /// A date can be a key only once, so each day has at most one entry.
        /// </summary>
        [JsonConverter(typeof(DictionaryJsonConverter<Date, DayOfAbsenceEvaluationForMonth>))]
        public IDictionary<Date, DayOfAbsenceEvaluationForMonth> Days { get; set; }
    }
}
