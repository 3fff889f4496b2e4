/*
 * Adds an integer ExternalId, 0 until set, to the shared evaluated wage type for Dalug exports.
 */
namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug
{
    public class EvaluatedDalugWageTypeOfExportDto: EvaluatedWageTypeOfExportDto
    {
        public EvaluatedDalugWageTypeOfExportDto()
        {
        }

        public int ExternalId { get; set; }
    }
}
