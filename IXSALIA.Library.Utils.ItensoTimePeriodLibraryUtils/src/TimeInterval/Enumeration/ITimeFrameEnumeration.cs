/*
 * Contract for a sortable, queryable collection of ITimeFrame items with a settable overall Start
 * and End. It offers total durations, gap and overlap tests, sorting in place, and filters that
 * return matching frames as another ITimeFrameEnumeration, plus a conversion of the whole
 * collection to one ITimeFrame.
 */
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration
{
    public interface ITimeFrameEnumeration : IEnumerable<ITimeFrame>
    {
        DateTime Start { set; get; }
        DateTime End { set; get; }
        TimeSpan TotalDuration { get; }
        /// <summary>
        /// Takes the IDurationProvider from the caller, in contrast to the TotalDuration property.
        /// </summary>
        TimeSpan GetTotalDurationViaProvider (IDurationProvider provider);

        bool HasGaps ();
        bool HasInsidePeriods(ITimePeriod test);
        bool HasIntersectionPeriods(DateTime test);
        bool HasIntersectionPeriods(ITimePeriod test);
        bool HasOverlapPeriods(ITimePeriod test);
        bool HasOverlaps();

        void SortBy(ITimePeriodComparer comparer);
        void SortReverseBy(ITimePeriodComparer comparer);
        /// <summary>
        /// These three sorts default to ascending order.
        /// </summary>
        void SortByDuration(ListSortDirection sortDirection = ListSortDirection.Ascending);
        void SortByStart(ListSortDirection sortDirection = ListSortDirection.Ascending);
        void SortByEnd(ListSortDirection sortDirection = ListSortDirection.Ascending);

        DateTime StartInterval { get; }
        DateTime EndInterval { get; }

        /// <summary>
        /// Queries return ITimeFrameEnumeration, so a result can be filtered or sorted again with
        /// the same members.
        /// </summary>
        ITimeFrameEnumeration GetInsidePeriods(ITimeFrame test);
        ITimeFrameEnumeration GetIntersectingPeriods(ITimeFrame test);
        ITimeFrameEnumeration GetIntersectingPeriods(DateTime test);
        ITimeFrameEnumeration GetIntersections(ITimeFrame timeFrame);
        ITimeFrameEnumeration GetIntersections(IEnumerable<ITimeFrame> timeFrames);
        ITimeFrameEnumeration GetOverlappingPeriods(ITimeFrame test);
        ITimeFrameEnumeration GetRelationPeriods(ITimeFrame test, PeriodRelation relation);
        bool HasInside(DateTime moment);
        bool HasInside(ITimeFrame timeFrame);
        bool HasInside(IEnumerable<ITimeFrame> timeFrames);

        ITimeFrame ToTimeFrame();
        bool HasStart { get; }
        bool HasEnd { get; }
    }
}
