/*
 * Marks a staff member as hidden from one configuration analysis error, tagged with the Staff
 * object type; the id it reports is StaffId, or 0 when no staff id is set.
 */
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

namespace IXSALIA.TMWeb.TMWebEntityModel.ConfigurationAnalysis
{
    public class HiddenStaffInConfigurationAnalysis : HiddenObjectInConfigurationAnalysis
    {
        public long? StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public override ObjectToHideForConfigurationAnalysisType GetObjectToHideForConfigurationAnalysisType()
        {
            return ObjectToHideForConfigurationAnalysisType.Staff;
        }

        public override long GetIdOfObject()
        {
            return StaffId ?? 0;
        }
    }
}
