/*
 * Describes a chosen evaluation period. Type says which of the four fields applies: the date
 * frame, the month range, the single month or the year.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.PeriodSelection
{
    public class PeriodSelectionDto
    {
        public PeriodSelectionDto() { }
        public PeriodSelectionType Type { get; set; }
        public IDateFrame Dates { get; set; }
        public CalculationMonthRangeDto Months { get; set; }
        public CalculationMonthDto Month { get; set; }
        /// <summary>
        /// Nullable, so it can stay unset when another kind of period is chosen.
        /// </summary>
        public System.Nullable<Eq3Year> Year { get; set; }
    }
}
