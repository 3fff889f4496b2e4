using IXSALIA.TMWeb.TMWebModel.Converter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing.Organizer
{
    /// <summary>
    /// Allocated time of a month and the share of it credited to each absence cause (0.1 = 10 %).
    /// </summary>
    public class AllocatedTimeStatisticsOfAbsenceEvaluation
    {
        public AllocatedTimeStatisticsOfAbsenceEvaluation()
        {
            AbsenceCausesWithRatio = new Dictionary<MinimumAbsenceCauseDto, double>();
        }

        public TimeSpan AllocatedTime { get; set; }

        [JsonConverter(typeof(DictionaryJsonConverter<MinimumAbsenceCauseDto, double>))]
        public IDictionary<MinimumAbsenceCauseDto, double> AbsenceCausesWithRatio { get; set; }

        /// <summary>
        /// Sum of the ratios of all absence causes.
        /// </summary>
        public double OverallRatio { get; set; }
    }
}
