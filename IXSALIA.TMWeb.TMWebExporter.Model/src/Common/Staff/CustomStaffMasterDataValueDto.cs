/*
 * Holds one value of a custom staff master data field, tied to that field by its definition id.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff
{
    public class CustomStaffMasterDataValueDto
    {
        public CustomStaffMasterDataValueDto() { }
        public System.Int64 DefinitionId { get; set; }
        public System.String Value { get; set; }
    }
}
