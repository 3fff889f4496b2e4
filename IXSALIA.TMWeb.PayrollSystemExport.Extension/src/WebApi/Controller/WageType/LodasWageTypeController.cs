/*
 * Serves create, read, update and delete endpoints for Lodas wage types under
 * api/payroll-systems/lodas/wage-types. Each action maps between web binding models and core DTOs
 * and delegates the work to the Lodas wage type core. Reads require the export read feature, while
 * create, edit and delete require the export edit feature. List, create and delete responses use
 * the summary binding model, while single reads and edits return the detailed one.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Mapper;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.WageType
{
    [Authorize]
    [RoutePrefix("api/payroll-systems/lodas/wage-types")]
    public class LodasWageTypeController : TMWebBaseController
    {
        /// <summary>
        /// The only dependency; every action forwards to it.
        /// </summary>
        private readonly ILodasWageTypeCore lodasWageTypeCore;


        public LodasWageTypeController(ILodasWageTypeCore lodasWageTypeCore)
            : base()
        {
            this.lodasWageTypeCore = lodasWageTypeCore;
        }

        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemRead)]
        public IEnumerable<GetLodasWageTypeBindingModel> GetWageTypes([FromUri(Name = "kind")]WageTypeKindWebApi? kind = null)
        {
            // Stays null when the kind query parameter is absent, and the core is then called with
            // null. Otherwise the web enum value is converted to the model's WageTypeKind before
            // the call.
            global::IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.WageTypeKind? mappedKind = null;

            if (kind != null)
            {
                mappedKind = PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi(kind.Value);
            }

            // ToList runs the core query and builds every binding model before the method returns,
            // so the response is not produced from a lazy sequence.
            IList<GetLodasWageTypeBindingModel> wageTypes = lodasWageTypeCore.GetLodasWageTypes(mappedKind)
                .Select(wageType =>
                {
                    return new GetLodasWageTypeBindingModel(wageType);
                }).ToList();
            return wageTypes;
        }

        [HttpGet]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemRead)]
        public DetailedLodasWageTypeBindingModel GetWageType([FromUri(Name = "id")]long wageTypeId)
        {
            // Whatever the core returns for the id is wrapped directly; this action has no
            // not-found handling of its own.
            return new DetailedLodasWageTypeBindingModel(lodasWageTypeCore.GetLodasWageType(wageTypeId));
        }

        [HttpPost]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
        public GetLodasWageTypeBindingModel CreateWageType([FromBody]CreateLodasWageTypeBindingModel wageTypeToCreate)
        {
            // Rejects a missing body before ToCreateLodasWageTypeDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(wageTypeToCreate);
            CreateLodasWageTypeDto createWageTypeToCreate = wageTypeToCreate.ToCreateLodasWageTypeDto();
            return new GetLodasWageTypeBindingModel(lodasWageTypeCore.CreateLodasWageType(createWageTypeToCreate));
        }

        [HttpPut]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
        public async Task<DetailedLodasWageTypeBindingModel> EditWageTypeAsync([FromBody]EditLodasWageTypeBindingModel editedValues, [FromUri(Name = "id")]long wageTypeId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtilsForAspNet.EnsureNotNull(editedValues);
            // The id comes from the route rather than the body and is folded into the DTO that the
            // core edits.
            EditLodasWageTypeDto editLodasWageTypeDto = editedValues.ToEditLodasWageTypeDto(wageTypeId);
            return new DetailedLodasWageTypeBindingModel(await lodasWageTypeCore.EditLodasWageTypeAsync(editLodasWageTypeDto, cancellationToken));
        }

        [HttpDelete]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemEdit)]
        public GetLodasWageTypeBindingModel DeleteWageType([FromUri(Name = "id")]long wageTypeId)
        {
            // Wraps the wage type returned by the delete call in the summary model and sends it as
            // the response.
            return new GetLodasWageTypeBindingModel(lodasWageTypeCore.DeleteLodasWageType(wageTypeId));
        }
    }
}
