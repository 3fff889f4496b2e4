/*
 * Holds the leave-related master data, which here is only a handicap flag.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class LeaveStaffMasterDataDto
    {
        public LeaveStaffMasterDataDto() { }
        public System.Boolean IsHandicapped { get; set; }
    }
}
