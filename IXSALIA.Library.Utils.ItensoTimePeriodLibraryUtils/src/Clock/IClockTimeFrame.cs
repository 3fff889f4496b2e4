/*
 * Contract for a time-of-day span with clock-time Start and End that can test containment of
 * another such span and be placed on a Date as an ITimeFrame.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using Date = Itenso.TimePeriod.Date;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock
{
    public interface IClockTimeFrame : IEquatable<IClockTimeFrame>
    {
        Time Start { get; }
        Time End { get; }
        TimeSpan Duration { get; }

        bool HasInside(IClockTimeFrame other);

        ITimeFrame ToTimeFrame(Date date);
    }
}
