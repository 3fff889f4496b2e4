/*
 * Every staff-group lookup for a mandatory overtime throws
 * StaffGroupingDistributionModuleIsNotActivatedException, whatever id is passed; no group id is
 * ever returned.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebException.License;

namespace IXSALIA.TMWeb.TMWebCore.MandatoryOvertime
{
    public class DefaultGroupMandatoryOvertimeCoreBase : IGroupMandatoryOvertimeCoreBase
    {
        public long GetStaffGroupIdOfMandatoryOvertime(long mandatoryOvertimeId) => throw new StaffGroupingDistributionModuleIsNotActivatedException();
    }
}
