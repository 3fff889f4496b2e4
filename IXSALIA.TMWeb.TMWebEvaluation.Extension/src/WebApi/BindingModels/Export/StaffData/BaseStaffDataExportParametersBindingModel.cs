/*
 * Binds the body of a staff data export request and turns it into the model dtos.
 * ToStaffDataExportParametersDto is the entry point: it stamps the initiator given by the caller
 * and calls ToDto on each nested binding model, which in turn calls ToDto on its own children.
 * Every nested conversion uses the null-conditional operator, so a missing nested model becomes
 * null in the dto instead of throwing. Enum values are converted by plain casts, which keep the
 * numeric value.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;

using System.ComponentModel.DataAnnotations;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;

/// <summary>
/// Shared parameters of all staff data exports (which evaluations, how delivered); the subclasses only add the
/// staff scope.
/// </summary>
public abstract class BaseStaffDataExportParametersBindingModel
{
    [Required]
    public SelectedEvaluationsOfStaffDataExportBindingModel Evaluations { get; set; }

    [Required]
    public ProvisioningConfigurationBindingModel ProvisioningConfiguration { get; set; }

    /// <summary>
    /// The initiator is never read from the request body; the caller passes the id of the user
    /// starting the export.
    /// </summary>
    public StaffDataExportParametersDto ToStaffDataExportParametersDto(long initiator)
    {
        return new StaffDataExportParametersDto
        {
            Initiator = initiator,
            Evaluations = this.Evaluations?.ToDto(),
            ProvisioningConfiguration = this.ProvisioningConfiguration?.ToDto()
        };
    }
}

/// <summary>
/// Each evaluation is selected by setting it; null leaves that evaluation out.
/// </summary>
public class SelectedEvaluationsOfStaffDataExportBindingModel
{
    /// <summary>
    /// Time balance list and time account information are selected with a calculation month, leave
    /// information with a year.
    /// </summary>
    public SelectCalculationMonthForEvaluationBindingModel TimeBalanceList { get; set; }

    public SelectCalculationMonthForEvaluationBindingModel TimeAccountInformation { get; set; }

    public SelectYearForEvaluationBindingModel LeaveInformation { get; set; }

    /// <summary>
    /// Each unselected evaluation stays null in the dto, so null means "left out" on both sides.
    /// </summary>
    public SelectedEvaluationsOfStaffDataExportDto ToDto()
    {
        return new SelectedEvaluationsOfStaffDataExportDto
        {
            TimeBalanceList = this.TimeBalanceList?.ToDto(),
            TimeAccountInformation = this.TimeAccountInformation?.ToDto(),
            LeaveInformation = this.LeaveInformation?.ToDto()
        };
    }
}

public class SelectCalculationMonthForEvaluationBindingModel
{
    [Required]
    public CalculationMonthBindingModel CalculationMonth { get; set; }

    public SelectCalculationMonthForEvaluationDto ToDto()
    {
        // A null month gives a null dto month rather than an exception.
        return new SelectCalculationMonthForEvaluationDto { CalculationMonth = this.CalculationMonth?.ToCalculationMonthDto() };
    }
}

public class SelectYearForEvaluationBindingModel
{
    [Required]
    public int Year { get; set; }

    public SelectYearForEvaluationDto ToDto()
    {
        // The raw year number is wrapped in Eq3Year here; no range check happens in this method.
        return new SelectYearForEvaluationDto { Year = new Eq3Year(this.Year) };
    }
}

/// <summary>
/// Delivery options of a staff data export; see <see cref="ProvisioningConfigurationDto"/>.
/// </summary>
public class ProvisioningConfigurationBindingModel
{
    /// <summary>
    /// The three flags are copied unchanged; how they combine is decided where the dto is consumed.
    /// </summary>
    public bool ProvideAsOnlyOneCombinedPdfFileForDownload { get; set; }

    public bool ProvideAlsoByEmail { get; set; }

    public bool ProvideAsOnlyOneCombinedPdfFileInEmail { get; set; }

    public EmailRecipientBindingModel EmailRecipient { get; set; }

    public string MailBody { get; set; }

    public ProvisioningConfigurationDto ToDto()
    {
        return new ProvisioningConfigurationDto
        {
            ProvideAsOnlyOneCombinedPdfFileForDownload = this.ProvideAsOnlyOneCombinedPdfFileForDownload,
            ProvideAlsoByEmail = this.ProvideAlsoByEmail,
            ProvideAsOnlyOneCombinedPdfFileInEmail = this.ProvideAsOnlyOneCombinedPdfFileInEmail,
            EmailRecipient = this.EmailRecipient?.ToDto(),
            MailBody = this.MailBody
        };
    }
}

public class EmailRecipientBindingModel
{
    [Required]
    public EmailRecipientTypeWebApi RecipientType { get; set; }

    /// <summary>
    /// StaffId and EmailAddress are both optional here; nothing in this class checks that the one
    /// matching RecipientType is set.
    /// </summary>
    public long? StaffId { get; set; }

    public string EmailAddress { get; set; }

    public EmailRecipientDto ToDto()
    {
        // The cast maps by numeric value, so EmailRecipientTypeWebApi and EmailRecipientType must
        // keep the same number for each member.
        return new EmailRecipientDto
        {
            RecipientType = (EmailRecipientType)this.RecipientType,
            StaffId = this.StaffId,
            EmailAddress = this.EmailAddress
        };
    }
}
