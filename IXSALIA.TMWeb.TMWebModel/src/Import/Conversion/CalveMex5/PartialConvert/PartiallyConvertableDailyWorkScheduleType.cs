/*
 * Reasons a daily work schedule converts only partly, numbered 1 to 17 without gaps.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert
{
    public enum PartiallyConvertableDailyWorkScheduleType
    {
        Unknown = 1,

        /// <summary>
        /// Options 2 to 7 come in pairs, with flexitime on the even value and fixed time on the odd
        /// one; for example, 4 and 5.
        /// </summary>
        OptionRoundFirstClockInLastClockOutIfFlexiTime = 2,

        OptionRoundFirstClockInLastClockOutIfFixedTime = 3,

        OptionRoundClockInClockOutAlwaysWithoutSmallBreaksIfFlexiTime = 4,

        OptionRoundClockInClockOutAlwaysWithoutSmallBreaksIfFixedTime = 5,

        OptionRoundClockInClockOutAlwaysIfFlexiTime = 6,

        OptionRoundClockInClockOutAlwaysIfFixedTime = 7,

        /// <summary>
        /// Options 8 to 11 have no fixed-time counterpart.
        /// </summary>
        OptionRoundInwardsToFlexiTime = 8,

        OptionRoundLastClockOutAfterEndOfFlexiTime = 9,

        OptionRoundBetweenFlexiTimeAndCoreTime = 10,

        OptionRoundBetweenCoreTimeAndFlexiTime = 11,

        OptionSubtractFullIntervalForTimeDependentBreak = 12,

        BookOutAutomaticAtTimeIsSet = 13,

        RoundArtRoundUpOrDownIsSet = 14,

        RoundingOvertimeValueIsSet = 15,

        MaxDailyTotalIsSet = 16,

        WorkingHoursDependingBreaksInvalid = 17,
    }
}
