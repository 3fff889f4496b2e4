/*
 * Shared base for evaluation export parameters, holding only the requested output file type.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation
{
    public abstract class BaseEvaluationExportParametersDto
    {
        protected BaseEvaluationExportParametersDto()
        {
        }

        public EvaluationExportFileType FileType { get; set; }
    }
}
