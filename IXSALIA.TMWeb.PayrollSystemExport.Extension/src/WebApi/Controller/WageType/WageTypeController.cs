/*
 * Provides one POST endpoint that lists possible wage type components, optionally narrowed to a
 * wage type kind posted in a wrapper body. The kind is converted from the web enum to the model
 * enum. The component definition core's result is wrapped in a binding model, and the endpoint
 * requires the export edit feature.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Mapper;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.WageType
{
    [Authorize]
    [RoutePrefix("api/payroll-systems/wage-types")]
    public class WageTypeController : TMWebBaseController
    {
        private readonly IWageTypeComponentDefinitionCore wageTypeComponentDefinitionCore;

        public WageTypeController(IWageTypeComponentDefinitionCore wageTypeComponentDefinitionCore)
            : base()
        {
            this.wageTypeComponentDefinitionCore = wageTypeComponentDefinitionCore;
        }


        [HttpPost]
        [Route("get-possible-wage-type-components")]
        [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
        public async Task<PossibleWageTypeComponentsBindingModel> GetPossibleWageTypeComponentsAsync([FromBody]OptionalValueBindingModel<WageTypeKindWebApi?> wrappedWageTypeKind,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // A missing body and a body without a value both give null here, which makes the kind
            // optional.
            WageTypeKindWebApi? wageTypeKind = wrappedWageTypeKind?.Value;
            // Null is passed on as a null model kind; only a present value goes through the enum
            // mapping.
            global::IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.WageTypeKind? mappedWageTypeKind = wageTypeKind != null ? PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi(wageTypeKind.Value) : (global::IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.WageTypeKind?)null;
            return new PossibleWageTypeComponentsBindingModel(await wageTypeComponentDefinitionCore.GetPossibleWageTypeComponentsAsync(mappedWageTypeKind,
                cancellationToken));
        }
    }
}
