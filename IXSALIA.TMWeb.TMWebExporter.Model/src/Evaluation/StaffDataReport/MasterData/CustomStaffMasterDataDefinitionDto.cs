/*
 * Same shape as the Common.Staff definition type, declared again in the staff data report
 * namespace.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public class CustomStaffMasterDataDefinitionDto
    {
        public CustomStaffMasterDataDefinitionDto() { }
        public System.Int64 Id { get; set; }
        public System.String Name { get; set; }
    }
}
