/*
 * Describes a span of months of one MonthType, running from a start MonthDto to an end MonthDto.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Common
{
    public class CalculationMonthRangeDto
    {
        public MonthType Type { get; set; }
        public MonthDto From { get; set; }
        public MonthDto To { get; set; }
    }
}
