/*
 * Holds the evaluation settings for one validity period. Every property starts with a default, so
 * a new instance is complete without further setup, and the nested break and premium parameter
 * objects are created along with it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

namespace IXSALIA.TMWeb.TMWebModel.EvaluationParameter
{
    /// <summary>
    /// Transfor class from client to server to update the <see cref="GlobalEvaluationParametersDto"/> 
    /// to determine a global Break.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GlobalEvaluationParametersDto
    {
        public BreakParametersDto BreakParameters { get; set; } = new BreakParametersDto();
        public PremiumParametersDto PremiumParameters { get; set; } = new PremiumParametersDto();
        /// <summary>
        /// The cap defaults to 10 hours, and the processing type on the next line defaults to
        /// treating it as informative only.
        /// </summary>
        public TimeSpan MaximumCreditedHours { get; set; } = TimeSpan.FromHours(10);
        public MaximumCreditedHoursProcessingType MaximumCreditedHoursProcessingType { get; set; } = MaximumCreditedHoursProcessingType.OnlyInformative;
        public TimeSpan MinimumRestPeriodBetweenWorkingDays { get; set; } = TimeSpan.FromHours(11);
        public TimeSpan LongBreakDuration { get; set; } = TimeSpan.FromHours(2);
        public TimeSpan FastSequenceOfTimeBookingsDuration { get; set; } = TimeSpan.FromSeconds(30);
        public RoundingBaseType RoundingBase { get; set; } = RoundingBaseType.FullHour;
    }
}
