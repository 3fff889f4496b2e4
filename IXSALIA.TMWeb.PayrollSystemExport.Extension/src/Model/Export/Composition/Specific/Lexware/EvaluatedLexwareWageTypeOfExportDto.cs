/*
 * Adds an integer ExternalId, 0 until set, to the shared evaluated wage type for Lexware exports.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware
{
    public class EvaluatedLexwareWageTypeOfExportDto: EvaluatedWageTypeOfExportDto
    {
        public EvaluatedLexwareWageTypeOfExportDto()
        {
        }

        public int ExternalId { get; set; }
    }
}
