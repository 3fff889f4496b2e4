/*
 * Staff data report parameters, adding nothing to the inherited Initiator and FileType.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport
{
    public class StaffDataReportExportParametersDto
        : BaseEvaluationExportParametersDto
    {
    }
}
