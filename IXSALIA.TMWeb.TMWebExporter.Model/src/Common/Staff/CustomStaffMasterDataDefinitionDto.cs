/*
 * Holds a custom staff master data field as a numeric id and a display name.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff
{
    public class CustomStaffMasterDataDefinitionDto
    {
        public CustomStaffMasterDataDefinitionDto() { }
        public System.Int64 Id { get; set; }
        public System.String Name { get; set; }
    }
}
