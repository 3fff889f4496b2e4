/*
 * Same shape as the Common.Staff value type; MiscStaffMasterDataDto in this namespace uses this
 * one.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class CustomStaffMasterDataValueDto
    {
        public CustomStaffMasterDataValueDto() { }
        public System.Int64 DefinitionId { get; set; }
        public System.String Value { get; set; }
    }
}
