using System.IO;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeBalanceList;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation;

/// <summary>
/// Writes a workbook with a single placeholder cell and no report data.
/// </summary>
public class TelerikTimeBalanceListExporter : BaseEvaluationExporter, ITimeBalanceListExporter
{
    public Stream GenerateFile(TimeBalanceListExportParametersDto settings)
    {
        CheckUtils.EnsureNotNull(settings);
        using var workbook = GenerateConfiguredWorkbook();

        // Cells are addressed as row then column, both zero-based, so the text lands in the second
        // row of the first column.
        workbook.Worksheets.Add().Cells[1, 0].SetValue("TODO");

        return GenerateExportFile(workbook, settings);
    }
}
