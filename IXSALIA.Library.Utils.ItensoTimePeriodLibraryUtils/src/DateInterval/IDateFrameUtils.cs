/*
 * Builds a DateFrame for one whole calendar year, 1 January to 31 December inclusive, so its
 * DateCount is 365 or 366.
 */
using Itenso.TimePeriod;
using Date = Itenso.TimePeriod.Date;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval
{
    public static class IDateFrameUtils 
    {
        public static IDateFrame GetYearAsDateFrame(int year)
        {
            Date start = new Date(year, 1, 1);
            Date end = new Date(year, 12, 31);
            
            DateFrame yearFrame = new DateFrame(start, end);

            return yearFrame;
        }
    }
}
