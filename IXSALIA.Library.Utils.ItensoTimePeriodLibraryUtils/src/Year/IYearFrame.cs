/*
 * Contract for an enumerable span of Eq3Year values bounded by FirstYear and LastYear.
 */
using System.Collections.Generic;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year
{
    public interface IYearFrame : IEnumerable<Eq3Year>
    {
        Eq3Year FirstYear { get; }
        Eq3Year LastYear { get; }
    }
}
