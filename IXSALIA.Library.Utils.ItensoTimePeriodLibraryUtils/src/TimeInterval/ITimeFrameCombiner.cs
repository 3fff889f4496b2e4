/*
 * Contract for merging a set of ITimeFrame items into one ITimeFrameEnumeration.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using System.Collections.Generic;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval
{
    public interface ITimeFrameCombiner
    {
           
        ITimeFrameEnumeration Combine(IEnumerable<ITimeFrame> timeFrames);
    }
}
