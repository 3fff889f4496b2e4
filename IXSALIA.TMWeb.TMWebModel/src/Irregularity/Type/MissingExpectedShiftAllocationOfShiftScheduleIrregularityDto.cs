/*
 * Irregularity entry typed MissingExpectedShiftAllocationOfShiftSchedule that also keeps the shift
 * schedule concerned; the schedule is null until set and is not part of equality.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class MissingExpectedShiftAllocationOfShiftScheduleIrregularityDto : IrregularityOfIrregularityReportDto
    {
        public MissingExpectedShiftAllocationOfShiftScheduleIrregularityDto() : base(IrregularityType
            .MissingExpectedShiftAllocationOfShiftSchedule)
        {
        }

        public CalculationShiftScheduleDto ShiftSchedule { get; set; }
    }
}
