// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller;

using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using BindingModel.Settings;
using Core;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;

/// <summary>
/// Controller class for the <see cref="GlobalWorkflowSettings" /> entity.
/// </summary>
[RoutePrefix("api/workflow-settings")]
public class GlobalWorkflowSettingsController : TMWebBaseController
{
    private readonly IGlobalWorkflowSettingsCore globalWorkflowSettingsCore;
    private readonly IAbsenceCauseCore absenceCauseCore;

    /// <summary>
    /// Initializes a new instance of the <see cref="GlobalWorkflowSettingsController" /> class.
    /// </summary>
    /// <param name="globalWorkflowSettingsCore">The core for <see cref="GlobalWorkflowSettings" />.</param>
    /// <param name="absenceCauseCore">The core for <see cref="Absence" />.</param>
    public GlobalWorkflowSettingsController(IGlobalWorkflowSettingsCore globalWorkflowSettingsCore, IAbsenceCauseCore absenceCauseCore)
    {
        this.globalWorkflowSettingsCore = globalWorkflowSettingsCore;
        this.absenceCauseCore = absenceCauseCore;
    }

    /// <summary>
    /// Gets the global workflow settings.
    /// </summary>
    [Route("")]
    [HttpGet]
    [VerifyFeature(FeatureTypeWebApi.Workflow_Basic_GetGlobalSettings)]
    public async Task<GetGlobalWorkflowSettingsBindingModel> GetAsync(CancellationToken cancellationToken = default)
    {
        return new(await this.globalWorkflowSettingsCore.GetAsync(cancellationToken));
    }

    /// <summary>
    /// Sets global workflow settings.
    /// </summary>
    /// <param name="settingsToSet">Global workflow settings that want to be set.</param>
    [Route("")]
    [HttpPost]
    [VerifyFeature(FeatureTypeWebApi.Workflow_Basic_SetGlobalSettings)]
    public async Task<GetGlobalWorkflowSettingsBindingModel> SetAsync([FromBody] PostGlobalWorkflowSettingsBindingModel settingsToSet, CancellationToken cancellationToken = default)
    {
        // Fails the request when the body is missing or cannot be bound; the null check must run
        // before the settings are read below.
        CheckUtilsForAspNet.EnsureNotNull(settingsToSet);

        // Absence causes are loaded first because the absence part of the settings is converted
        // against them; the true argument is passed as is to the core.
        var absenceCauses = await this.absenceCauseCore.GetAbsenceCausesAsync(true, cancellationToken);
        // The stored settings are built from both sections of the posted model, so a request must
        // supply the time booking and absence parts together.
        var dto = new GlobalWorkflowSettingsDto
        {
            TimeBooking = settingsToSet.TimeBooking.ToDto(),
            Absence = settingsToSet.Absence.ToDto(absenceCauses)
        };

        // Returns what the core stored, wrapped like the GET result, so the caller sees the saved
        // state rather than its own input.
        return new(await this.globalWorkflowSettingsCore.SetAsync(dto, cancellationToken));
    }
}
