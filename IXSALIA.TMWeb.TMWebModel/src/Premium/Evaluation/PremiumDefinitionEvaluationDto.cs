using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// The evaluation of one premium definition: premium base before and after its adjustments and the resulting premium.
    /// </summary>
    public class PremiumDefinitionEvaluationDto
    {
        public long PremiumDefinitionId { get; set; }

        public TimeSpan PremiumBaseBeforeAdjustment { get; set; }

        public TimeSpan TotalAdjustment { get; set; }

        public IEnumerable<PremiumBaseAdjustmentDto> Adjustments { get; set; } = Enumerable.Empty<PremiumBaseAdjustmentDto>();

        public TimeSpan PremiumBase { get; set; }

        /// <summary>
        /// The credited working times the premium base consists of; set only for premiums bound to times of day.
        /// </summary>
        public ITimeFrameEnumeration CreditedWorkingTimesAsPremiumBase { get; set; }

        public TimeSpan Premium { get; set; }

        public bool IsConsideredInTimeAccount { get; set; }
    }
}
