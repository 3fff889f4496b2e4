/*
 * Two-valued enum numbered from 1, so its default value of 0 matches neither member.
 */
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils
{
    public enum ReferencePointInTimeType
    {
        BeforeMidnight=1,
        AfterMidnight=2,
    }
}
