/*
 * Pairs a YearMonth with an Eq3Year to name one month, without saying what kind of month it is.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Common
{
    public class MonthDto
    {
        public YearMonth YearMonth { get; set; }
        public Eq3Year Year { get; set; }
    }
}
