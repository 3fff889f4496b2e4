/*
 * Merges evaluated breaks by grouping them on break type, combining each group's time frames with
 * a TimeFrameCombiner, and rebuilding one break of the requested type for each combined frame.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public static class EvaluatedBreakDtoUtils
    {
        public static IEnumerable<EvaluatedBreakDtoT> CombineBreaks<EvaluatedBreakDtoT>(IEnumerable<EvaluatedBreakDtoT> breaks)
            where EvaluatedBreakDtoT : EvaluatedBreakDto, new()
        {
            // Returns before any combiner is created when there is nothing to merge.
            if(breaks.Empty())
            {
                return Enumerable.Empty<EvaluatedBreakDtoT>();
            }

            var breaksWithIdenticTypeGrouped = breaks.GroupBy(x => x.BreakType);
            ITimeFrameCombiner combiner = new TimeFrameCombiner();

            IList<EvaluatedBreakDtoT> combinedBreaks = new List<EvaluatedBreakDtoT>();

            foreach (var breakWithIdenticTypeList in breaksWithIdenticTypeGrouped)
            {
                var breakType = breakWithIdenticTypeList.Key;

                var timeFrames = breakWithIdenticTypeList.Select(x => x.ToTimeFrame());
                // The combiner decides how frames are merged; each break type gets as many output
                // breaks as frames the combiner returns.
                var combinedTimeFrames = combiner.Combine(timeFrames);

                // Breaks are rebuilt with new(), so any property other than TimeFrame and
                // BreakType on the input breaks is dropped.
                var combinedBreaksOfSameBreakType = combinedTimeFrames.Select(timeFrame => new EvaluatedBreakDtoT
                                                                                            {
                                                                                                TimeFrame = timeFrame,
                                                                                                BreakType = breakType
                                                                                            })
                                                                      .ToList();

                combinedBreaks.AddRange(combinedBreaksOfSameBreakType);
            }

            // Groups appear in the order in which their break type first occurs in the input.
            return combinedBreaks;
        }
    }
}
