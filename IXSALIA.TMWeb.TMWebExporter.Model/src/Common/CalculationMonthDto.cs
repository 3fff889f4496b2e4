/*
 * Identifies one month used for calculation by its MonthType, an Eq3Year and the month of the year
 * from Itenso.TimePeriod's YearMonth.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Common
{
    public class CalculationMonthDto
    {
        public MonthType Type { get; set; }
        public Eq3Year Year { get; set; }
        public YearMonth Month { get; set; }
    }
}
