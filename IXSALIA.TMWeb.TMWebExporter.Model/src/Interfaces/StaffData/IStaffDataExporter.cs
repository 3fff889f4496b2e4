using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces.StaffData
{
    /// <summary>
    /// Renders the staff info document (time balance list, time account and leave information) of one staff member.
    /// </summary>
    public interface IStaffDataExporter
    {
        /// <summary>
        /// The returned stream holds a PDF and belongs to the caller.
        /// </summary>
        Stream GenerateStaffInfoPdfFile(StaffInfoExportSettingsDto settings);

        /// <summary>
        /// How many working-day evaluation results fit beside the time balance list with the given page settings.
        /// </summary>
        int GetAmountOfPossibleWorkingDayEvaluationResults(DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto settings);
    }
}
