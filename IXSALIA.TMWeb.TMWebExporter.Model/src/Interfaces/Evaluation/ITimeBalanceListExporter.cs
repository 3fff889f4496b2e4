using System.IO;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeBalanceList;

namespace IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation
{
    /// <summary>
    /// Renders the time balance list evaluation in the file type the settings name.
    /// </summary>
    public interface ITimeBalanceListExporter
    {
        /// <summary>
        /// The returned stream belongs to the caller and may not be positioned at its start.
        /// </summary>
        Stream GenerateFile(TimeBalanceListExportParametersDto settings);
    }
}
