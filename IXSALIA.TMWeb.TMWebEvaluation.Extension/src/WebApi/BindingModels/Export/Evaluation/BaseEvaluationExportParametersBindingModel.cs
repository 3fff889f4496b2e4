namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;

/// <summary>
/// Shared parameters of the evaluation exports whose file type the client chooses (XLSX or CSV).
/// </summary>
public abstract class BaseEvaluationExportParametersBindingModel
{
    [Required]
    public EvaluationExportFileTypeWebApi FileType { get; set; }

    /// <summary>
    /// Creates the dto of the export with the initiating user and the chosen file type.
    /// </summary>
    protected T ToDto<T>(long initiator) where T : BaseEvaluationExportParametersDto, new()
    {
        return new T
        {
            Initiator = initiator,
            FileType = (EvaluationExportFileType)this.FileType
        };
    }
}
