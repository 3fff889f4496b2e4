using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
  public partial class ExportResult
  {
    /// <summary>
    /// The export-wide errors after which no usable result exists: an internal error or a calculation base that could
    /// not be assembled. A merged file that could not be created and the mail errors leave the single files in
    /// place, so they only make the export partially successful.
    /// </summary>
    private static IEnumerable<OverallErrorType> GetOverallErrorTypeIndicatingFailedExecution()
    {
      return new[]
      {
        OverallErrorType.InternalError,
        OverallErrorType.CannotAssembleCalculationBase
      };
    } // GetOverallErrorTypeIndicatingFailedExecution
  } // class ExportResult
} // namespace
