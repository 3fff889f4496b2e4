/*
 * Exposes Lodas export definitions over HTTP, converting between web binding models and core DTOs
 * in both directions while the injected core does the actual work. Each request body is
 * null-checked before it is converted, and route ids are passed to the core unchanged. The two
 * read endpoints require the view feature, every other endpoint requires the edit feature, and all
 * of them require an authenticated user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.ExportDefinition
{
    [Authorize]
    [RoutePrefix("api/payroll-systems/lodas/export-definitions")]
    public class LodasExportDefinitionController : TMWebBaseController
    {
        private readonly ILodasExportDefinitionCore exportDefinitionCore;

        public LodasExportDefinitionController(ILodasExportDefinitionCore exportDefinitionCore)
        {
            this.exportDefinitionCore = exportDefinitionCore;
        }

        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_V)]
        public IEnumerable<GetLodasExportDefinitionBindingModel> GetExportDefinitions()
        {
            // ToList materializes the mapped list here, so the core's sequence is enumerated
            // within this call rather than during serialization.
            return exportDefinitionCore.GetExportDefinitions()
                .Select(delegate (LodasExportDefinitionDto exportDefinition)
                {
                    return new GetLodasExportDefinitionBindingModel(exportDefinition);
                }).ToList();
        }

        [HttpGet]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_V)]
        public DetailedLodasExportDefinitionBindingModel GetExportDefinition([FromUri(Name = "id")] long exportDefinitionId)
        {
            // The DTO returned by the core goes straight into the detailed binding model's
            // constructor, with no extra handling of the id in this method.
            return new DetailedLodasExportDefinitionBindingModel(exportDefinitionCore.GetExportDefinition(exportDefinitionId));
        }

        [HttpPost]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_ED)]
        public GetLodasExportDefinitionBindingModel CreateExportDefinition([FromBody] CreateLodasExportDefinitionBindingModel exportDefinitionToCreate)
        {
            // Rejects a missing body before its conversion to the create DTO is called.
            CheckUtilsForAspNet.EnsureNotNull(exportDefinitionToCreate);
            CreateLodasExportDefinitionDto createExportDefinitionDto = exportDefinitionToCreate.ToCreateExportDefinitionDto();
            return new GetLodasExportDefinitionBindingModel(exportDefinitionCore.CreateExportDefinition(createExportDefinitionDto));
        }

        [HttpDelete]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_ED)]
        public GetLodasExportDefinitionBindingModel DeleteExportDefinition([FromUri(Name = "id")] long exportDefinitionId)
        {
            // The response is built from whatever DTO the core's delete call returns, wrapped in
            // the same summary binding model that listing uses.
            return new GetLodasExportDefinitionBindingModel(exportDefinitionCore.DeleteExportDefinition(exportDefinitionId));
        }

        [HttpPut]
        [Route("{id}/general-data")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_ED)]
        public GetLodasExportDefinitionBindingModel EditGeneralData([FromUri(Name = "id")] long id, [FromBody] GeneralDataBindingModel generalData)
        {
            CheckUtilsForAspNet.EnsureNotNull(generalData);
            // The id comes from the route, not the body, and only Description and Number are
            // copied from the body, so any other fields of the edit DTO keep their defaults.
            EditLodasExportDefinitionDto editExportDefinitionDto = new EditLodasExportDefinitionDto
            {
                Id = id,
                Description = generalData.Description,
                Number = generalData.Number
            };
            return new GetLodasExportDefinitionBindingModel(exportDefinitionCore.EditExportDefinition(editExportDefinitionDto));
        }

        [HttpPut]
        [Route("{id}/monthly-capturing-definition")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_ED)]
        public LodasMonthlyCapturingDefinitionBindingModel EditMonthlyCapturingDefinition([FromUri(Name = "id")] long id, [FromBody] EditLodasMonthlyCapturingDefinitionBindingModel monthlyCapturingDefinition)
        {
            // The id is passed to the core beside the converted DTO rather than inside it. The
            // response wraps only the returned monthly capturing definition, not the whole export
            // definition.
            CheckUtilsForAspNet.EnsureNotNull(monthlyCapturingDefinition);
            EditLodasMonthlyCapturingDefinitionDto editMonthlyCapturingDefinitionDto = monthlyCapturingDefinition.ToDto();
            return new LodasMonthlyCapturingDefinitionBindingModel(exportDefinitionCore.EditMonthlyCapturingDefinition(id, editMonthlyCapturingDefinitionDto));
        }

        [HttpPost]
        [Route("get-assignable-wage-types-for-monthly-capturing-definition")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_LodasDefinitions_ED)]
        public IEnumerable<GetLodasWageTypeBindingModel> PostGetAssignableWageTypesForMonthlyCapturingDefinition([FromBody] OptionalValueBindingModel<WageTypeKindWebApi?> kind)
        {
            // Only the wrapper itself must be present, because its Value may still be null and is
            // handled below.
            CheckUtilsForAspNet.EnsureNotNull(kind);
            // A null kind is passed to the core as a null WageTypeKind. Otherwise the web API enum
            // is unwrapped through kind.Value.Value, converted by
            // PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi, and
            // wrapped in a nullable again.
            return exportDefinitionCore.GetAssignableWageTypesForMonthlyCapturingDefinition(kind.Value == null ? ((TMWebModel.PayrollSystemExport.WageType.WageTypeKind?)null) : new TMWebModel.PayrollSystemExport.WageType.WageTypeKind?(PayrollSystemExportDistributionModuleEnumMapping.ConvertWageTypeKindWebApi(kind.Value.Value))).Select(delegate (LodasWageTypeDto wageType)
            {
                // Each returned wage type DTO becomes one binding model, and ToList fixes the list
                // before it is returned.
                return new GetLodasWageTypeBindingModel(wageType);
            }).ToList();
        }
    }
}
