/*
 * Export file formats, numbered from 1, so the default zero names neither.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation
{
    public enum EvaluationExportFileType
    {
        XLSX = 1,
        CSV = 2
    }
}
