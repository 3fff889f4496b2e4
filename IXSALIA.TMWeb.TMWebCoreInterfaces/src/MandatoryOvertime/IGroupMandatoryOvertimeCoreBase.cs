/*
 * Maps a mandatory overtime identifier to a staff group identifier, synchronously.
 */
namespace IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime
{
    public interface IGroupMandatoryOvertimeCoreBase
    {
        long GetStaffGroupIdOfMandatoryOvertime(long mandatoryOvertimeId);
    }
}
