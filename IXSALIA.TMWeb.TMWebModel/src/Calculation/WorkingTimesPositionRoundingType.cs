/*
 * Which end of the working times is rounded: the start (1) or the end (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    public enum WorkingTimesPositionRoundingType
    {
        RoundStartOfWorkingTimes = 1,
        RoundEndOfWorkingTimes = 2,
    }
}
