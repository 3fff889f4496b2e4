/*
 * Chooses the export file format, either an XLSX workbook or a CSV file.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation
{
    public enum EvaluationExportFileType
    {
        XLSX = 1,
        CSV = 2
    }
}
