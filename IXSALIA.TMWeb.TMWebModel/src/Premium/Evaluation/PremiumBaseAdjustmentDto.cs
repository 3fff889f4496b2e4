using System;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// An adjustment applied to a premium base; a negative value reduces the base.
    /// </summary>
    public class PremiumBaseAdjustmentDto
    {
        public PremiumBaseAdjustmentType Type { get; set; }

        public TimeSpan Value { get; set; }
    }
}
