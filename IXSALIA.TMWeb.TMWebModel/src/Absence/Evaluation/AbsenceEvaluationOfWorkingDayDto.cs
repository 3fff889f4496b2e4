using IXSALIA.TMWeb.TMWebModel.Converter;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation
{
    /// <summary>
    /// The evaluated absences of one working day of a staff member.
    /// </summary>
    public class AbsenceEvaluationOfWorkingDayDto
    {
        public AbsenceEvaluationOfWorkingDayDto()
        {
            EvaluatedAbsences = Enumerable.Empty<EvaluatedAbsenceDto>();
        }

        public AbsenceEvaluationOfWorkingDayDto(long staffId, Date workingDay, IEnumerable<EvaluatedAbsenceDto> evaluatedAbsences, bool isFullDayAbsent)
        {
            StaffId = staffId;
            WorkingDay = workingDay;
            EvaluatedAbsences = evaluatedAbsences ?? Enumerable.Empty<EvaluatedAbsenceDto>();
            IsFullDayAbsent = isFullDayAbsent;
        }

        public long StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public IEnumerable<EvaluatedAbsenceDto> EvaluatedAbsences { get; set; }

        /// <summary>
        /// Whether the absences cover the whole working day.
        /// </summary>
        public bool IsFullDayAbsent { get; set; }

        /// <summary>
        /// Sum of the credited hours of all evaluated absences of the day.
        /// </summary>
        public TimeSpan TotalCreditedTime
        {
            get { return new TimeSpan(EvaluatedAbsences.Sum(x => x.CreditedHours.Ticks)); }
        }

        /// <summary>
        /// The evaluated absences grouped by their absence cause (causes with equal Id are one key).
        /// </summary>
        [JsonConverter(typeof(DictionaryJsonConverter<MinimumAbsenceCauseDto, IEnumerable<EvaluatedAbsenceDto>>))]
        public IDictionary<MinimumAbsenceCauseDto, IEnumerable<EvaluatedAbsenceDto>> EvaluatedAbsencesPerAbsenceCause
        {
            get
            {
                return EvaluatedAbsences.GroupBy(x => x.Absence.AbsenceCause)
                                        .ToDictionary(x => x.Key, x => (IEnumerable<EvaluatedAbsenceDto>)x.ToList());
            }
        }

        /// <summary>
        /// The day evaluations of the absences grouped by their absence cause.
        /// </summary>
        [JsonConverter(typeof(DictionaryJsonConverter<MinimumAbsenceCauseDto, IEnumerable<AbsenceDayEvaluationResultType>>))]
        public IDictionary<MinimumAbsenceCauseDto, IEnumerable<AbsenceDayEvaluationResultType>> AbsenceDayEvaluationsPerAbsenceCause
        {
            get
            {
                return EvaluatedAbsences.GroupBy(x => x.Absence.AbsenceCause)
                                        .ToDictionary(x => x.Key, x => (IEnumerable<AbsenceDayEvaluationResultType>)x.Select(y => y.DayEvaluation).ToList());
            }
        }
    }
}
