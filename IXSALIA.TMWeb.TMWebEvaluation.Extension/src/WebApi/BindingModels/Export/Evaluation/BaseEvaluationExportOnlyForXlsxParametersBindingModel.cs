namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;

/// <summary>
/// Shared parameters of the evaluation exports that are only made as XLSX: the client chooses no file type.
/// </summary>
public abstract class BaseEvaluationExportOnlyForXlsxParametersBindingModel
{
    /// <summary>
    /// Creates the dto of the export with the initiating user and the file type XLSX.
    /// </summary>
    protected T ToDto<T>(long initiator) where T : BaseEvaluationExportParametersDto, new()
    {
        return new T
        {
            Initiator = initiator,
            FileType = EvaluationExportFileType.XLSX
        };
    }
}
