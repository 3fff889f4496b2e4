/*
 * Daily shift schedule attached to a day: a number, an optional name and short name, and a color.
 */
using System.Drawing;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class DailyShiftScheduleInfoDto
    {
        public long Number { get; set; }

        public string? Name { get; set; }

        public string? ShortName { get; set; }

        public Color Color { get; set; }
    }
}
