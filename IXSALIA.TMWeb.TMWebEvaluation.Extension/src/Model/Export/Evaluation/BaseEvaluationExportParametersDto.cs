/*
 * Abstract base for evaluation export parameters, holding the Initiator id and requested file type
 * that every derived parameter DTO shares.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation
{
    public abstract class BaseEvaluationExportParametersDto
    {
        protected BaseEvaluationExportParametersDto()
        {
        }

        public long Initiator
        {
            get;
            set;
        }

        public EvaluationExportFileType FileType
        {
            get;
            set;
        }
    }
}
