/*
 * Defines thirteen read-write TimeSpan totals covering booked work, breaks, corrections, absence,
 * balance change and mandatory overtime, so code can fill or read them alike on any implementing
 * type. Unlike the totals in the export DTOs, none of them is nullable, so an unset total reads as
 * zero.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList
{
    public interface IGenericTimeSpansContainer
    {
        TimeSpan TotalBookedWorkingTimes { get; set; }
        TimeSpan TotalBookedWorkingTimesDeduction { get; set; }
        TimeSpan TotalTime { get; set; }
        TimeSpan AllocatedTime { get; set; }
        TimeSpan BookedBreaks { get; set; }
        TimeSpan BreakCorrection { get; set; }
        TimeSpan TotalBreaksTime { get; set; }
        TimeSpan WorkingTimesCorrection { get; set; }
        TimeSpan AbsenceTime { get; set; }
        TimeSpan BalanceChangeWithoutTimeAccountCorrection { get; set; }
        TimeSpan TimeAccountCorrection { get; set; }
        TimeSpan OfficialAbsenceTime { get; set; }
        TimeSpan MandatoryOvertime { get; set; }
    }
}
