namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.ExportDefinition
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;

    using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware;
    using IXSALIA.TMWeb.TMWebApi.Authorization;
    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebApi.Controllers;
    using IXSALIA.TMWeb.TMWebApi.Features;
    using IXSALIA.TMWeb.TMWebApi.Utils;

    /// <summary>
    /// This class represents the web api controller to interact with lexware export definitions
    /// </summary>
    [Authorize]
    [RoutePrefix("api/payroll-systems/lexware/export-definitions")]
    public class LexwareExportDefinitionController : TMWebBaseController
    {
        /// <summary>
        /// Every action forwards to this core; the controller keeps no state of its own between
        /// requests.
        /// </summary>
        private readonly ILexwareExportDefinitionCore exportDefinitionCore;

        /// <summary>
        /// Creates a new instance of the <see cref="LexwareExportDefinitionController"/> class
        /// </summary>
        /// <param name="exportDefinitionCore">the <see cref="ILexwareExportDefinitionCore"/> object</param>
        public LexwareExportDefinitionController(ILexwareExportDefinitionCore exportDefinitionCore)
        {
            this.exportDefinitionCore = exportDefinitionCore;
        }

        /// <summary>
        /// Returns all lexware export definitions
        /// </summary>
        /// <returns>List with Lexware export definitions.</returns>
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.GetLexwareExportDefinitions)]
        [Route("")]
        public IEnumerable<GetLexwareExportDefinitionBindingModel> GetExportDefinitions()
        {
            // ToList runs the projection inside the action, so the core's sequence is enumerated
            // here rather than later during serialization.
            return this.exportDefinitionCore.GetExportDefinitions().Select((exportDefinition) => new GetLexwareExportDefinitionBindingModel(exportDefinition)).ToList();
        }

        /// <summary>
        /// Returns a lexware export definition
        /// </summary>
        /// <param name="exportDefinitionId">the export definition id</param>
        /// <returns>The lexware export definition with <paramref name="exportDefinitionId"/> as id.</returns>
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.GetLexwareExportDefinitions)]
        [Route("{id}")]
        public DetailedLexwareExportDefinitionBindingModel GetExportDefinition([FromUri(Name = "id")] long exportDefinitionId)
        {
            // A single definition uses the detailed binding model, while the list, create, delete
            // and general-data endpoints return the shorter one.
            return new DetailedLexwareExportDefinitionBindingModel(this.exportDefinitionCore.GetExportDefinition(exportDefinitionId));
        }

        /// <summary>
        /// Creates a new lexware export definition
        /// </summary>
        /// <param name="exportDefinitionToCreate">Lexware export definition to create.</param>
        /// <returns>Created lexware export defintion.</returns>
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.EditLexwareExportDefinitions)]
        [Route("")]
        public GetLexwareExportDefinitionBindingModel CreateExportDefinition([FromBody] CreateLexwareExportDefinitionBindingModel exportDefinitionToCreate)
        {
            // A missing body binds to null, so this check must come before the conversion that
            // reads its members.
            CheckUtilsForAspNet.EnsureNotNull(exportDefinitionToCreate);

            CreateLexwareExportDefinitionDto createLexwareExportDefinitionDto = exportDefinitionToCreate.ToCreateExportDefinitionDto();

            // The response is built from what the core returns after creating, not from the
            // request body.
            return new GetLexwareExportDefinitionBindingModel(this.exportDefinitionCore.CreateExportDefinition(createLexwareExportDefinitionDto));
        }

        /// <summary>
        /// Deletes a lexware export definition
        /// </summary>
        /// <param name="exportDefinitionId">The lexware export definition id.</param>
        /// <returns>The deleted lexware export defintion.</returns>
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.EditLexwareExportDefinitions)]
        [Route("{id}")]
        public GetLexwareExportDefinitionBindingModel DeleteExportDefinition([FromUri(Name = "id")] long exportDefinitionId)
        {
            // The response describes the definition as the core returns it on deletion, so the
            // caller still gets its data after it is gone.
            return new GetLexwareExportDefinitionBindingModel(this.exportDefinitionCore.DeleteExportDefinition(exportDefinitionId));
        }

        /// <summary>
        /// Edits the general data of a lexware export definition.
        /// </summary>
        /// <param name="id">The id of the lexware export definition.</param>
        /// <param name="generalData">The general data for the lexware export definition.</param>
        /// <returns>The edited lexware export definition.</returns>
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditLexwareExportDefinitions)]
        [Route("{id}/general-data")]
        public GetLexwareExportDefinitionBindingModel EditGeneralData([FromUri(Name = "id")] long id, [FromBody] GeneralDataBindingModel generalData)
        {
            // The body is checked first because its members are copied into the DTO just below.
            CheckUtilsForAspNet.EnsureNotNull(generalData);

            // The id always comes from the route, never from the body, so the URL decides which
            // definition is edited. Only description and number are copied; other DTO members keep
            // their defaults.
            EditLexwareExportDefinitionDto editLexwareExportDefinitionDto = new EditLexwareExportDefinitionDto()
            {
                Id = id,
                Description = generalData.Description,
                Number = generalData.Number,
            };

            return new GetLexwareExportDefinitionBindingModel(this.exportDefinitionCore.EditExportDefinition(editLexwareExportDefinitionDto));
        }

        /// <summary>
        /// Edits the monthly capturing definition of a lexware export definition.
        /// </summary>
        /// <param name="id">The id of the lexware export definition.</param>
        /// <param name="monthlyCapturingDefinition">The monthly capturing definition.</param>
        /// <returns>The edited monthly capturing definition.</returns>
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditLexwareExportDefinitions)]
        [Route("{id}/monthly-capturing-definition")]
        public LexwareMonthlyCapturingDefinitionBindingModel EditMonthlyCapturingDefinition([FromUri(Name = "id")] long id, [FromBody] EditLexwareMonthlyCapturingDefinitionBindingModel monthlyCapturingDefinition)
        {
            CheckUtilsForAspNet.EnsureNotNull(monthlyCapturingDefinition);

            EditLexwareMonthlyCapturingDefinitionDto editLexwareMonthlyCapturingDefinitionDto = monthlyCapturingDefinition.ToDto();

            // The route id is passed next to the DTO because the DTO built from the body does not
            // carry it.
            return new LexwareMonthlyCapturingDefinitionBindingModel(this.exportDefinitionCore.EditMonthlyCapturingDefinition(id, editLexwareMonthlyCapturingDefinitionDto));
        }

        /// <summary>
        /// Gets the assignable wage types of a lexware export definition with monthly capturing.
        /// </summary>
        /// <param name="kind">The wage type kind.</param>
        /// <returns>The assignable wage types.</returns>
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.EditLexwareExportDefinitions)]
        [Route("get-assignable-wage-types-for-monthly-capturing-definition")]
        public IEnumerable<GetLexwareWageTypeBindingModel> PostGetAssignableWageTypesForMonthlyCapturingDefinition([FromBody] OptionalValueBindingModel<WageTypeKindWebApi?> kind)
        {
            // The wrapper itself must be present, but its Value may be null.
            CheckUtilsForAspNet.EnsureNotNull(kind);

            WageTypeKindWebApi? wageTypeKind = kind.Value;

            // A null kind skips the conversion and is passed to the core as null. The result is
            // fully built before it is returned.
            return this.exportDefinitionCore.GetAssignableWageTypesForMonthlyCapturingDefinition(wageTypeKind?.ConvertWageTypeKindWebApi()).Select((wageType) => new GetLexwareWageTypeBindingModel(wageType)).ToList();
        }
    }
}
