/*
 * Extends Itenso's ITimeInterval with intersections against other periods, a Date containment
 * check, conversion to a frame collection or a clock-only span, and a query for moments at a given
 * Time, with a flag for respecting interval edges.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using Itenso.TimePeriod;
using ITimeInterval = Itenso.TimePeriod.ITimeInterval;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval
{
    public interface ITimeFrame : ITimeInterval
    {
        
        ITimeFrame GetIntersection(ITimePeriod other);

        IEnumerable<ITimeFrame> GetIntersections(IEnumerable<ITimePeriod> others);

        bool IsIntervalEnabled { get; set; }

        TimeSpan Duration { get; }

        bool HasInside(Date date);


        ITimeFrameEnumeration ToTimeFrameEnumeration();
        IEnumerable<DateTime> GetMomentsWithTime(Time time, bool respectIntervalEdges = true);
        bool IsNever();
        IClockTimeFrame ToClockTimeFrame();
    }
}
