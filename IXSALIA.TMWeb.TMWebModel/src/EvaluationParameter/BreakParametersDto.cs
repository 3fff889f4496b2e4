using System;
using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.EvaluationParameter
{
    /// <summary>
    /// All parameters used for determining global breaks as well as working hour calculation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BreakParametersDto
    {
        /// <summary>
        /// Gets or sets a value indicating whether [minimum flexible break subtract from working duration].
        /// </summary>
        public bool FlexibleBreakSubtractBreakFromWorkingTime { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether [working time dependent break subtract from working duration].
        /// </summary>
        public bool WorkingTimeDependentBreakSubtractBreakFromWorkingTime { get; set; } = true;

        /// <summary>
        /// Gets or sets the minimum rest break duration.
        /// </summary>
        public TimeSpan MinimumDurationOfRestBreak { get; set; } = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Gets or sets a value indicating whether the full working time dependent break should be subtracted.
        /// </summary>
        public bool WorkingTimeDependentBreakSubtractFullBreak { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the full working day break should be subtracted.
        /// </summary>
        public bool WorkingDayBreakSubtractFullBreak { get; set; }
    }
}
