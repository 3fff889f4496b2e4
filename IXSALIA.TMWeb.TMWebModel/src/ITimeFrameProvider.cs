/*
 * Contract for objects that convert themselves to an ITimeFrame through ToTimeFrame.
 */
namespace IXSALIA.TMWeb.TMWebModel
{
    public interface ITimeFrameProvider
    {
        Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.ITimeFrame ToTimeFrame();
    }
}
