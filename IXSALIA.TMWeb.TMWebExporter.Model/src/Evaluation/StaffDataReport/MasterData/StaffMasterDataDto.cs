/*
 * Bundles a staff member's master data into common, contact, accounting, leave and miscellaneous
 * parts, each held in a separate DTO.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class StaffMasterDataDto
    {
        public CommonStaffMasterDataDto Common { get; set; }
        public ContactDetailsStaffMasterDataDto ContactDetails { get; set; }
        public AccountingStaffMasterDataDto Accounting { get; set; }
        public LeaveStaffMasterDataDto Leave { get; set; }
        public MiscStaffMasterDataDto Misc { get; set; }
    }
}
