/*
 * Only Unknown has an explicit value, so the other members follow as 2, 3, 4 and 5 in declaration
 * order.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert
{
    public enum PartiallyConvertableWeeklyWorkScheduleType
    {
        Unknown = 1,

        AnyDailyWorkScheduleIsPartiallyConvertable,

        WithMaximumPositiveBalance,

        WithTransitTime,

        WithMaximumNegativeBalance,
    }
}
