/*
 * Starts a staff data export for one of three staff scopes: all staff, one staff member, or the
 * staff of one staff group. Each action converts its binding model into a shared
 * StaffDataExportParametersDto, adds the calling user's id from the base controller, and passes
 * the DTO to the injected execution core. The single-staff and group actions also pass the staff
 * id or group id read from their own binding model. Every action needs the execute feature and
 * carries CheckRestrictions and AccessResource on its body. The long the core returns is sent back
 * wrapped in ResultBindingModel.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.TMWeb.TMWebApi.Attributes;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.StaffData;

[RoutePrefix("api/staff-data-export")]
[Authorize]
public class StaffDataExportController(IStaffDataExportExecutionCore staffDataExportExecutionCore) : TMWebBaseController
{
    /// <summary>
    /// Triggers a staff data export for all staff members
    /// </summary>
    /// <param name="exportParameters">Export parameters</param>
    /// <param name="cancellationToken">Cancellation token</param>
    [HttpPost]
    [Route("initiate-for-all-staff")]
    [VerifyFeature(FeatureTypeWebApi.ExecuteStaffDataExport)]
    [CheckRestrictions]
    public async Task<ResultBindingModel<long>> InitiateForAllStaffAsync([FromBody][AccessResource] StaffDataExportParametersForAllStaffBindingModel exportParameters, CancellationToken cancellationToken = default)
    {
        // This check must run before the conversion on the next line, because a missing body binds
        // to null.
        CheckUtilsForAspNet.EnsureNotNull(exportParameters);

        // The user id comes from GetUserId() on the base controller, not from the request body, so
        // a client cannot set it in the JSON.
        StaffDataExportParametersDto exportParametersDto = exportParameters.ToStaffDataExportParametersDto(GetUserId());

        // The request's cancellation token is passed to the core. The action returns once the
        // core's initiation call completes, with the core's long wrapped in ResultBindingModel.
        return new ResultBindingModel<long>(await staffDataExportExecutionCore.InitiateForAllStaffAsync(exportParametersDto, cancellationToken));
    }

    /// <summary>
    /// Triggers a staff data export for a specific staff member
    /// </summary>
    /// <param name="exportParameters">Export parameters (includes the StaffId)</param>
    /// <param name="cancellationToken">Cancellation token</param>
    [HttpPost]
    [Route("initiate-for-single-staff")]
    [VerifyFeature(FeatureTypeWebApi.ExecuteStaffDataExport)]
    [CheckRestrictions]
    public async Task<ResultBindingModel<long>> InitiateForSingleStaffAsync([FromBody][AccessResource] StaffDataExportParametersForSingleStaffBindingModel exportParameters, CancellationToken cancellationToken = default)
    {
        // Same null check as the all-staff action. It is needed here as well because StaffId is
        // read from the same body further down.
        CheckUtilsForAspNet.EnsureNotNull(exportParameters);

        StaffDataExportParametersDto exportParametersDto = exportParameters.ToStaffDataExportParametersDto(GetUserId());

        // The DTO is shared by all three scopes, so the target staff member goes to the core as a
        // separate argument, read straight from the binding model.
        return new ResultBindingModel<long>(await staffDataExportExecutionCore.InitiateForSingleStaff(exportParametersDto, exportParameters.StaffId, cancellationToken));
    }

    /// <summary>
    /// Triggers a staff data export for all staff members of a specific staff group
    /// </summary>
    /// <param name="exportParameters">Export parameters (includes the StaffGroupId)</param>
    /// <param name="cancellationToken">Cancellation token</param>
    [HttpPost]
    [Route("initiate-for-staff-of-staff-group")]
    [VerifyFeature(FeatureTypeWebApi.ExecuteStaffDataExport)]
    [CheckRestrictions]
    public async Task<ResultBindingModel<long>> InitiateForStaffOfStaffGroupAsync([FromBody][AccessResource] StaffDataExportParametersForStaffOfStaffGroupBindingModel exportParameters, CancellationToken cancellationToken = default)
    {
        // The null check again guards both the conversion and the later read of StaffGroupId.
        CheckUtilsForAspNet.EnsureNotNull(exportParameters);

        StaffDataExportParametersDto exportParametersDto = exportParameters.ToStaffDataExportParametersDto(GetUserId());

        // The group id is passed next to the shared DTO in the same way the single-staff action
        // passes its staff id.
        return new ResultBindingModel<long>(await staffDataExportExecutionCore.InitiateForStaffOfStaffGroup(exportParametersDto, exportParameters.StaffGroupId, cancellationToken));
    }

}
