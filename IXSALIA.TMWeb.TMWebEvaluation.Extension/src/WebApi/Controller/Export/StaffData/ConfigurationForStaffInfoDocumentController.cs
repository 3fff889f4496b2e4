/*
 * Serves the staff-info document configuration over HTTP. It reads the configuration, replaces it,
 * counts the working-day evaluation results a set of document settings would give, and lists the
 * result columns that can be chosen. Each action converts between binding models and DTOs and
 * hands all logic to the injected configuration core, so the controller keeps no state of its own.
 * The write action needs the edit feature, and the other three need the show feature.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Selection;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.StaffData;

[RoutePrefix("api/staff-data-export/configuration/staff-info")]
[Authorize]
public class ConfigurationForStaffInfoDocumentController(IStaffInfoDocumentConfigurationCore staffInfoDocumentConfigurationCore) : TMWebBaseController
{
    
    [HttpGet]
    [Route("")]
    [VerifyFeature(FeatureTypeWebApi.ShowStaffDataExport)]
    public ConfigurationForStaffInfoDocumentBindingModel GetConfigurationForStaffInfoDocument()
    {
        // The core's DTO is wrapped in the same binding model type that the PUT action takes, so a
        // client can send a read result back unchanged.
        return new ConfigurationForStaffInfoDocumentBindingModel(staffInfoDocumentConfigurationCore.GetConfigurationForStaffInfoDocument());
    }
    
    [HttpPut]
    [Route("")]
    [VerifyFeature(FeatureTypeWebApi.EditStaffDataExport)]
    public ConfigurationForStaffInfoDocumentBindingModel EditConfigurationForStaffInfoDocument([FromBody] ConfigurationForStaffInfoDocumentBindingModel configuration)
    {
        // The response is built from the value the core returns from the save, not from the
        // request body. Any change the core makes while saving therefore reaches the client.
        return new ConfigurationForStaffInfoDocumentBindingModel(staffInfoDocumentConfigurationCore.SetConfigurationForStaffInfoDocument(configuration.ToDto()));
    }
    
    [HttpPost]
    [Route("get-amount-of-possible-working-day-evaluation-results")]
    [VerifyFeature(FeatureTypeWebApi.ShowStaffDataExport)]
    public ResultBindingModel<int> GetAmountOfPossibleWorkingDayEvaluationResults([FromBody] DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsBindingModel documentSettings)
    {
        // This check comes first because the next line calls ToDto on the body, and Web API binds
        // a missing request body to null.
        CheckUtilsForAspNet.EnsureNotNull(documentSettings);

        DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto documentSettingsDto = documentSettings.ToDto();

        // The count from the core is wrapped in ResultBindingModel<int> rather than returned as a
        // bare integer.
        return new ResultBindingModel<int>(staffInfoDocumentConfigurationCore.GetAmountOfPossibleWorkingDayEvaluationResults(documentSettingsDto));
    }
    
    [HttpPost]
    [Route("get-available-working-day-evaluation-result-columns")]
    [VerifyFeature(FeatureTypeWebApi.ShowStaffDataExport)]
    public async Task<IEnumerable<WorkingDayEvaluationResultColumnBindingModel>> GetAvailableWorkingDayEvaluationResultColumnsAsync(CancellationToken cancellationToken = default)
    {
        // The request's cancellation token is passed through to the core. ToList builds the
        // binding models here, before the response is serialized.
        return (await staffInfoDocumentConfigurationCore.GetAvailableWorkingDayEvaluationResultColumnsAsync(cancellationToken)).Select(dto => new WorkingDayEvaluationResultColumnBindingModel(dto)).ToList();
    }

}
