/*
 * Pairs a staff identifier with an optional time balance list month.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public class TimeBalanceListDto
    {
        public long StaffId { get; set; }

        public MonthOfTimeBalanceListDto? Month { get; set; }
    }
}
