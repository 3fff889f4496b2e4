/*
 * Binds the font size, orientation and per-booked-working-time options used to work out how many
 * result columns fit, and converts them to the model dto.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;

using System.ComponentModel.DataAnnotations;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;

/// <summary>
/// The document settings that decide how many working day evaluation result columns fit on a page.
/// </summary>
public class DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsBindingModel
{
    public double FontSize { get; set; }

    [Required]
    public OrientationTypeWebApi Orientation { get; set; }

    /// <summary>
    /// Null stays null in the dto; the orientation is cast by numeric value.
    /// </summary>
    public InformationPerBookedWorkingTimeBindingModel PerBookedWorkingTime { get; set; }

    public DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto ToDto()
    {
        return new DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
        {
            FontSize = FontSize,
            Orientation = (OrientationType)Orientation,
            PerBookedWorkingTime = PerBookedWorkingTime?.ToDto()
        };
    }
}
