/*
 * Adds an integer ExternalId, 0 until set, to the shared evaluated wage type for Lodas exports.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas
{
    public class EvaluatedLodasWageTypeOfExportDto: EvaluatedWageTypeOfExportDto
    {
        public EvaluatedLodasWageTypeOfExportDto()
        {
        }

        public int ExternalId { get; set; }
    }
}
