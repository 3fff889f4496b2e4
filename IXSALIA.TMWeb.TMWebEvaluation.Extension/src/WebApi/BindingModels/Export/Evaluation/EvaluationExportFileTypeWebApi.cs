/*
 * Web API copy of EvaluationExportFileType, with identical names and values.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation
{
    public enum EvaluationExportFileTypeWebApi
    {
        XLSX = 1,
        CSV = 2
    }
}
