/*
 * Holds a contract's id, name and number, without further contract details.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Contract
{
    public class BasicContractDto
    {
        public System.Int64 Id { get; set; }
        public System.String Name { get; set; }
        public System.Int64 Number { get; set; }
    }
}
