/*
 * Create, read, update and delete for Dalug wage types at api/payroll-systems/dalug/wage-types.
 * Reads require ExportPayrollSystemRead and changes require ExportPayrollSystemEdit. Each action
 * turns the request into a DTO through a method on its binding model, calls IDalugWageTypeCore,
 * and wraps the returned wage type in a binding model. The list, create and delete actions return
 * the summary model, while the single read and the edit return the detailed model. Only the edit
 * is asynchronous and takes a cancellation token.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Dalug;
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

[RoutePrefix("api/payroll-systems/dalug/wage-types")]
[Authorize]
public class DalugWageTypeController : TMWebBaseController
{
    private readonly IDalugWageTypeCore dalugWageTypeCore;

    public DalugWageTypeController(IDalugWageTypeCore wageTypeCore)
    {
        dalugWageTypeCore = wageTypeCore;
    }

    [HttpGet]
    [Route("")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemRead)]
    public IEnumerable<GetDalugWageTypeBindingModel> GetWageTypes([FromUri(Name = "kind")] WageTypeKindWebApi? kind = null)
    {
        // If the kind query parameter is omitted, null is passed to the core. Otherwise the Web
        // API kind is mapped to the model kind.
        WageTypeKind? wageTypeKind = kind is null ? null : PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi((WageTypeKindWebApi)kind!);
        var wageTypes = dalugWageTypeCore.GetDalugWageTypes(wageTypeKind);

        // ToList runs the projection inside the action, so the core's sequence is fully enumerated
        // before the response is written.
        return wageTypes.Select(wageType =>
        {
            return new GetDalugWageTypeBindingModel(wageType);
        }).ToList();
    }

    [HttpGet]
    [Route("{id}")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemRead)]
    public DetailedDalugWageTypeBindingModel GetWageType([FromUri(Name = "id")] long wageTypeId)
    {
        var wageType = dalugWageTypeCore.GetDalugWageType(wageTypeId);

        return new DetailedDalugWageTypeBindingModel(wageType);
    }

    [HttpPost]
    [Route("")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
    public GetDalugWageTypeBindingModel CreateWageType([FromBody] CreateDalugWageTypeBindingModel wageTypeToCreate)
    {
        // A missing body is rejected before any conversion takes place.
        CheckUtilsForAspNet.EnsureNotNull(wageTypeToCreate);

        var dto = wageTypeToCreate.ToCreateDalugWageTypeDto();
        var wageType = dalugWageTypeCore.CreateDalugWageType(dto);

        return new GetDalugWageTypeBindingModel(wageType);
    }

    [HttpPut]
    [Route("{id}")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
    public async Task<DetailedDalugWageTypeBindingModel> EditWageTypeAsync([FromBody] EditDalugWageTypeBindingModel editedValues, [FromUri(Name = "id")]long wageTypeId, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(editedValues);

        // The id comes from the route and is combined with the body's values into the edit DTO.
        var dto = editedValues.ToEditDalugWageTypeDto(wageTypeId);
        var wageType = await dalugWageTypeCore.EditDalugWageTypeAsync(dto, cancellationToken);

        return new DetailedDalugWageTypeBindingModel(wageType);
    }

    [HttpDelete]
    [Route("{id}")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
    public GetDalugWageTypeBindingModel DeleteWageType([FromUri(Name = "id")] long wageTypeId)
    {
        // The response is the deleted wage type, returned as the summary model.
        var wageType = dalugWageTypeCore.DeleteDalugWageType(wageTypeId);

        return new GetDalugWageTypeBindingModel(wageType);
    }
}
