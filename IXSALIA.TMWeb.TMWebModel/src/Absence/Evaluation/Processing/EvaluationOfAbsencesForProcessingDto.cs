/*
 * Collects, for one absence evaluation, the credited hours per calculation base source together
 * with a running total, and one day evaluation result per source. The constructor starts with a
 * zero total and empty dictionaries. The two Add methods only add or increase entries and never
 * remove them.
 */
using IXSALIA.TMWeb.TMWebModel.Converter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing
{
    public class EvaluationOfAbsencesForProcessingDto
    {
        public EvaluationOfAbsencesForProcessingDto()
        {
            TotalCreditedHours = TimeSpan.Zero;
            CreditedHoursPerAbsenceCalculationBaseSource = new Dictionary<AbsenceCalculationBaseSourceDto, TimeSpan>();
            DayEvaluationPerAbsenceCalculationBaseSource = new Dictionary<AbsenceCalculationBaseSourceDto, AbsenceDayEvaluationResultType>();
        }

        public TimeSpan TotalCreditedHours { get; private set; }

        /// <summary>
        /// Newtonsoft.Json reads and writes this dictionary, like the one below it, through
        /// DictionaryJsonConverter instead of its default dictionary handling.
        /// </summary>
        [JsonConverter(typeof(DictionaryJsonConverter<AbsenceCalculationBaseSourceDto, TimeSpan>))]
        public IDictionary<AbsenceCalculationBaseSourceDto, TimeSpan>
            CreditedHoursPerAbsenceCalculationBaseSource
        { get; private set; }

        [JsonConverter(typeof(DictionaryJsonConverter<AbsenceCalculationBaseSourceDto, AbsenceDayEvaluationResultType>))]
        public IDictionary<AbsenceCalculationBaseSourceDto, AbsenceDayEvaluationResultType>
            DayEvaluationPerAbsenceCalculationBaseSource
        { get; set; }

        /// <summary>
        /// A missing source is first seeded with zero and then added to. For example, adding 2 h
        /// and then 3 h for one source gives 5 h for that source and raises the total by 5 h. The
        /// total matches the sum of the dictionary as long as entries change only through this
        /// method.
        /// </summary>
        public void AddCreditedHoursForAbsenceCause(AbsenceCalculationBaseSourceDto absenceCalculationBaseSource, TimeSpan creditedHours)
        {
            if(!CreditedHoursPerAbsenceCalculationBaseSource.ContainsKey(absenceCalculationBaseSource))
            {
                CreditedHoursPerAbsenceCalculationBaseSource.Add(absenceCalculationBaseSource, TimeSpan.Zero);
            }

            CreditedHoursPerAbsenceCalculationBaseSource[absenceCalculationBaseSource] += creditedHours;
            TotalCreditedHours += creditedHours;
        }

        public void AddDayEvaluationForAbsenceCause(AbsenceCalculationBaseSourceDto absenceCalculationBaseSource, AbsenceDayEvaluationResultType absenceDayEvaluationType)
        {
            // The first result recorded for a source is kept; later results for the same source
            // are ignored.
            if(DayEvaluationPerAbsenceCalculationBaseSource.ContainsKey(absenceCalculationBaseSource))
            {
                return;
            }

            DayEvaluationPerAbsenceCalculationBaseSource.Add(absenceCalculationBaseSource, absenceDayEvaluationType);
        }
    }
}
