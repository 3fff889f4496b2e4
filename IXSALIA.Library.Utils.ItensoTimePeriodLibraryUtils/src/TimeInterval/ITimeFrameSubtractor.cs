/*
 * Contract for subtracting subtrahend frames from minuend frames and returning what remains as an
 * ITimeFrameEnumeration; combinePeriods defaults to true.
 */
using System.Collections;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval
{
    public interface ITimeFrameSubtractor
    {
        ITimeFrameEnumeration SubtractTimeFrames(IEnumerable<ITimeFrame> minuends, IEnumerable<ITimeFrame> subtrahends, bool combinePeriods = true);
    }
}
