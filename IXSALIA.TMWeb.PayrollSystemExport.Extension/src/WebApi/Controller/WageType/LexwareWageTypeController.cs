/*
 * Create, read, update and delete for Lexware wage types at
 * api/payroll-systems/lexware/wage-types, in the same shape as the Dalug controller but backed by
 * ILexwareWageTypeCore. Listing and single reads need ExportPayrollSystemRead, and creating,
 * editing and deleting need ExportPayrollSystemEdit. Request binding models build the DTOs and the
 * core's results are wrapped in response models. The list, create and delete actions return the
 * summary model, and the single read and edit return the detailed model. The edit is the only
 * asynchronous action.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.WageType;

[RoutePrefix("api/payroll-systems/lexware/wage-types")]
[Authorize]
public class LexwareWageTypeController : TMWebBaseController
{
    private readonly ILexwareWageTypeCore lexwareWageTypeCore;

    public LexwareWageTypeController(ILexwareWageTypeCore lexwareWageTypeCore)
    {
        this.lexwareWageTypeCore = lexwareWageTypeCore;
    }

    [HttpGet]
    [Route("")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemRead)]
    public IEnumerable<GetLexwareWageTypeBindingModel> GetWageTypes([FromUri(Name = "kind")] WageTypeKindWebApi? kind = null)
    {
        // An optional kind filter: when it is absent the core receives null, and when it is
        // present it is mapped from the Web API enum to the model enum.
        WageTypeKind? wageTypeKind = kind is null ? null : PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi((WageTypeKindWebApi)kind!);
        var wageTypes = lexwareWageTypeCore.GetLexwareWageTypes(wageTypeKind);

        // Each wage type becomes a summary binding model. The list is built before returning.
        return wageTypes.Select(wageType =>
        {
            return new GetLexwareWageTypeBindingModel(wageType);
        }).ToList();
    }

    [HttpGet]
    [Route("{id}")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemRead)]
    public DetailedLexwareWageTypeBindingModel GetWageType([FromUri(Name = "id")] long wageTypeId)
    {
        var wageType = lexwareWageTypeCore.GetLexwareWageType(wageTypeId);

        return new DetailedLexwareWageTypeBindingModel(wageType);
    }

    [HttpPost]
    [Route("")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
    public GetLexwareWageTypeBindingModel CreateWageType([FromBody] CreateLexwareWageTypeBindingModel wageTypeToCreate)
    {
        // The body is checked for null before it is converted to a DTO.
        CheckUtilsForAspNet.EnsureNotNull(wageTypeToCreate);

        var dto = wageTypeToCreate.ToCreateLexwareWageTypeDto();
        var wageType = lexwareWageTypeCore.CreateLexwareWageType(dto);

        return new GetLexwareWageTypeBindingModel(wageType);
    }

    [HttpPut]
    [Route("{id}")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
    public async Task<DetailedLexwareWageTypeBindingModel> EditWageTypeAsync([FromBody] EditLexwareWageTypeBindingModel editedValues, [FromUri(Name = "id")] long wageTypeId, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(editedValues);

        // The route id is put into the DTO here, so the body does not need to carry an id.
        var dto = editedValues.ToEditLexwareWageTypeDto(wageTypeId);
        var wageType = await lexwareWageTypeCore.EditLexwareWageTypeAsync(dto, cancellationToken);

        return new DetailedLexwareWageTypeBindingModel(wageType);
    }

    [HttpDelete]
    [Route("{id}")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
    public GetLexwareWageTypeBindingModel DeleteWageType([FromUri(Name = "id")] long wageTypeId)
    {
        // The removed wage type is sent back in summary form.
        var wageType = lexwareWageTypeCore.DeleteLexwareWageType(wageTypeId);

        return new GetLexwareWageTypeBindingModel(wageType);
    }
}
