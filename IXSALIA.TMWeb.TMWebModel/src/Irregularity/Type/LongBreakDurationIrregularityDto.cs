/*
 * Irregularity entry typed LongBreakDuration that carries the booked break concerned; equality
 * ignores that break and compares only staff and day.
 */
using IXSALIA.TMWeb.TMWebModel.Break;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class LongBreakDurationIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public LongBreakDurationIrregularityDto() : base(IrregularityType.LongBreakDuration)
        {
        }

        public BookedBreakDto BookedBreak { get; set; }
    }
}
