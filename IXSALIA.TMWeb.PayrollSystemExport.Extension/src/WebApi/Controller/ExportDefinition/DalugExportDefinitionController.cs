/*
 * Exposes HTTP endpoints to list, read, create, delete and edit Dalug export definitions, plus a
 * lookup of wage types that can be assigned to a monthly capturing definition. Each endpoint is a
 * thin mapping between web binding models and IDalugExportDefinitionCore. Request bodies are
 * null-checked before conversion to DTOs, and every core result is wrapped in a binding model
 * before it is returned. Reads need Dalug_Export_Definition_Read, while changes and the wage type
 * lookup need Dalug_Export_Definition_Edit.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Dalug;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.ExportDefinition {

    [Authorize]
    [RoutePrefix("api/payroll-systems/dalug/export-definitions")]
    public class DalugExportDefinitionController : TMWebBaseController {

        #region Fields

        private readonly IDalugExportDefinitionCore exportDefinitionCore;

        #endregion

        #region Constructors

        public DalugExportDefinitionController(IDalugExportDefinitionCore exportDefinitionCore) {
            this.exportDefinitionCore = exportDefinitionCore;
        }

        #endregion

        #region Endpoints

        [HttpGet]
        [Route("")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Read)]
        public IEnumerable<GetDalugExportDefinitionBindingModel> GetExportDefinitions() {
            // ToList runs the core query and the wrapping inside the action, rather than later
            // while the response is serialized.
            return exportDefinitionCore.GetExportDefinitions().Select(exportDefinition => new GetDalugExportDefinitionBindingModel(exportDefinition)).ToList();
        }

        [HttpGet]
        [Route("{id}")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Read)]
        public DetailedDalugExportDefinitionBindingModel GetExportDefinition(
            [FromUri(Name = "id")]
            long exportDefinitionId) {
            // Returns the detailed binding model, unlike the list endpoint, which returns the
            // shorter Get model for each definition.
            return new DetailedDalugExportDefinitionBindingModel(exportDefinitionCore.GetExportDefinition(exportDefinitionId));
        }

        [HttpPost]
        [Route("")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Edit)]
        public GetDalugExportDefinitionBindingModel CreateExportDefinition([FromBody] CreateDalugExportDefinitionBindingModel exportDefinitionToCreate) {
            CheckUtilsForAspNet.EnsureNotNull(exportDefinitionToCreate);

            var exportDefinition = exportDefinitionToCreate.ToCreateExportDefinitionDto();
            return new GetDalugExportDefinitionBindingModel(exportDefinitionCore.CreateExportDefinition(exportDefinition));
        }

        [HttpDelete]
        [Route("{id}")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Edit)]
        public GetDalugExportDefinitionBindingModel DeleteExportDefinition([FromUri(Name = "id")] long exportDefinitionId) {
            // The response wraps the definition that the core reports as deleted.
            return new GetDalugExportDefinitionBindingModel(exportDefinitionCore.DeleteExportDefinition(exportDefinitionId));
        }

        [HttpPut]
        [Route("{id}/general-data")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Edit)]
        public GetDalugExportDefinitionBindingModel EditGeneralData([FromUri(Name = "id")] long id,
            [FromBody] GeneralDataBindingModel generalData) {
            CheckUtilsForAspNet.EnsureNotNull(generalData);

            // The id always comes from the route. The body supplies only Description and Number,
            // so no other field of the definition is passed to the edit.
            var toEditDto = new EditDalugExportDefinitionDto() {
                Id = id,
                Description = generalData.Description,
                Number = generalData.Number
            };
            return new GetDalugExportDefinitionBindingModel(exportDefinitionCore.EditExportDefinition(toEditDto));
        }
        
        [HttpPut]
        [Route("{id}/monthly-capturing-definition")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Edit)]
        public DalugMonthlyCapturingDefinitionBindingModel EditMonthlyCapturingDefinition([FromUri(Name = "id")] long id,
            [FromBody] EditDalugMonthlyCapturingDefinitionBindingModel monthlyCapturingDefinition) {
            CheckUtilsForAspNet.EnsureNotNull(monthlyCapturingDefinition);
            // Responds with only the updated monthly capturing definition, not the whole export
            // definition.
            return new DalugMonthlyCapturingDefinitionBindingModel(
                exportDefinitionCore.EditMonthlyCapturingDefinition(id, monthlyCapturingDefinition.ToDto()));
        }

        /// <summary>
        /// Although this is a lookup, it is a POST that takes the optional kind wrapped in
        /// OptionalValueBindingModel in the body, so a client can send an explicit null.
        /// </summary>
        [HttpPost]
        [Route("get-assignable-wage-types-for-monthly-capturing-definition")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Dalug_Export_Definition_Edit)]
        public IEnumerable<GetDalugWageTypeBindingModel> PostGetAssignableWageTypesForMonthlyCapturingDefinition(
            [FromBody] OptionalValueBindingModel<WageTypeKindWebApi?> kind) {
            // The wrapper itself must be present; only its Value may be null.
            CheckUtilsForAspNet.EnsureNotNull(kind);
            // A null Value becomes a null WageTypeKind, which the core receives as no kind.
            // Otherwise the web enum is mapped to the model enum, for example a given
            // WageTypeKindWebApi value becomes its WageTypeKind counterpart.
            return exportDefinitionCore.GetAssignableWageTypesForMonthlyCapturingDefinition(kind.Value == null
                ? default(WageTypeKind?)
                : PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi(kind.Value.Value))
                .Select(wageType => new GetDalugWageTypeBindingModel(wageType)).ToList();
        }

        #endregion

    }

}
