/*
 * Chooses whether exported durations are written as time spans or as double numbers.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation
{
    public enum EvaluationExportTimeSpanRenderingType
    {
        AsTimeSpan = 1,
        AsDouble = 2
    }
}
