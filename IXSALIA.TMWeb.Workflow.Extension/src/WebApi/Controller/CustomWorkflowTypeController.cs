/*
 * Exposes HTTP endpoints under api/custom-workflow-types for reading, creating, editing and
 * deleting custom absence workflow types, and for reading and saving their global settings. Each
 * action is guarded by a VerifyFeature attribute. Each action maps the request to DTOs, awaits
 * ICustomWorkflowTypeCore and wraps the returned DTO in a binding model for the response. Saving
 * the settings is the only action that also uses IAbsenceCauseCore: it turns each incoming default
 * cause id into a cause object before the settings reach the core. The actions share no state
 * beyond the two injected cores.
 */
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings.Custom;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller
{
    [RoutePrefix("api/custom-workflow-types")]
    public class CustomWorkflowTypeController : TMWebBaseController
    {
        #region fields

        /// <summary>
        /// Every catalog and settings operation goes through this core; no action reads or writes
        /// data on its own.
        /// </summary>
        private readonly ICustomWorkflowTypeCore customWorkflowTypeCore;
        /// <summary>
        /// Used only when the settings are saved, to resolve default absence cause ids into cause
        /// objects.
        /// </summary>
        private readonly IAbsenceCauseCore absenceCauseCore;

        #endregion

        #region constructor

        public CustomWorkflowTypeController(
            ICustomWorkflowTypeCore customWorkflowTypeCore, 
            IAbsenceCauseCore absenceCauseCore)
        {
            this.customWorkflowTypeCore = customWorkflowTypeCore;
            this.absenceCauseCore = absenceCauseCore;
        }

        #endregion

        #region public

        /// <summary>
        /// Lists the types a user can start. Unlike the catalog routes, it needs only the
        /// AbsenceAssist feature, and it returns only the types whose absence setting is enabled.
        /// </summary>
        [Route("absence/initiateable")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist)]
        public async Task<IEnumerable<GetCustomAbsenceWorkflowTypeBindingModel>> GetEnabledCustomAbsenceWorkflowTypesAsync(CancellationToken cancellationToken = default)
        {
            // The types are read from the global settings rather than from the catalog, so a type
            // appears here only through an absence setting that refers to it.
            GlobalCustomWorkflowTypeSettingsDto workflowTypeSettings = await customWorkflowTypeCore.GetAllCustomWorkflowTypeSettingsAsync(cancellationToken);

            // ToList runs the filter before the method returns, so the response holds a fixed
            // list. For example, three settings with only the second one enabled yield one model,
            // built from that setting's CustomWorkflowType.
            return workflowTypeSettings.AbsenceSettings
                .Where(absenceSetting => absenceSetting.IsEnabled)
                .Select(absenceSetting => new GetCustomAbsenceWorkflowTypeBindingModel(absenceSetting.CustomWorkflowType))
                .ToList();
        }

        [Route("absence")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_CatalogManagement)]
        public async Task<IEnumerable<GetCustomAbsenceWorkflowTypeBindingModel>> GetCustomAbsenceWorkflowTypesAsync(CancellationToken cancellationToken = default)
        {
            IEnumerable<CustomAbsenceWorkflowTypeDto> workflowTypes = await customWorkflowTypeCore.GetAllCustomAbsenceWorkflowTypesAsync(cancellationToken);

            return workflowTypes
                .Select(workflowType => new GetCustomAbsenceWorkflowTypeBindingModel(workflowType))
                .ToList();
        }

        /// <summary>
        /// Updates one type. The id comes from the route and is passed to the core separately from
        /// the DTO converted out of the body.
        /// </summary>
        [Route("absence/{id}")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_CatalogManagement_Edit)]
        public async Task<GetCustomAbsenceWorkflowTypeBindingModel> SaveCustomAbsenceWorkflowTypeAsync(
            [FromUri(Name = "id")] long workflowTypeId,
            [FromBody] GetCustomAbsenceWorkflowTypeBindingModel customAbsenceWorkflowTypeBindingModel,
            CancellationToken cancellationToken = default)
        {
            // The response is built from the DTO the core returns, not from the request body, so
            // the client sees what the core produced.
            CustomAbsenceWorkflowTypeDto result = await customWorkflowTypeCore.SaveSingleCustomAbsenceWorkflowTypeAsync(workflowTypeId, customAbsenceWorkflowTypeBindingModel.ToDto(), cancellationToken);

            return new GetCustomAbsenceWorkflowTypeBindingModel(result);
        }

        [Route("absence/{id}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_CatalogManagement_Delete)]
        public async Task<GetCustomAbsenceWorkflowTypeBindingModel> DeleteCustomAbsenceWorkflowTypeAsync(
            [FromUri(Name = "id")] long workflowTypeId,
            CancellationToken cancellationToken = default)
        {
            // Delete answers with a model of the type the core returns for the deleted id.
            CustomAbsenceWorkflowTypeDto result = await customWorkflowTypeCore.DeleteSingleCustomAbsenceWorkflowTypeAsync(workflowTypeId, cancellationToken);

            return new GetCustomAbsenceWorkflowTypeBindingModel(result);
        }

        [Route("absence/{id}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_CatalogManagement)]
        public async Task<GetCustomAbsenceWorkflowTypeBindingModel> GetCustomAbsenceWorkflowTypeAsync(
            [FromUri(Name = "id")] long workflowTypeId,
            CancellationToken cancellationToken = default)
        {
            CustomAbsenceWorkflowTypeDto workflowType = await customWorkflowTypeCore.GetSingleCustomAbsenceWorkflowTypeAsync(workflowTypeId, cancellationToken);

            return new GetCustomAbsenceWorkflowTypeBindingModel(workflowType);
        }

        [Route("absence/{id}/check-is-editable")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_CatalogManagement_Edit)]
        public async Task<ObjectManipulabilityBindingModel> PostIsCustomAbsenceWorkflowTypeEditableAsync([FromUri(Name = "id")] long workflowTypeId,
            CancellationToken cancellationToken = default)
        {
            // The editability decision rests entirely with the core; this action only wraps the
            // boolean.
            bool isManipulable = await customWorkflowTypeCore.IsCustomAbsenceWorkflowTypeEditableAsync(workflowTypeId, cancellationToken);

            // Reasons is built from one new, empty reason model, whatever the value of
            // isManipulable.
            return new ObjectManipulabilityBindingModel
            {
                IsManipulable = isManipulable,
                Reasons = new CustomWorkflowTypeManipulabilityReasonBindingModel().ToEnumerable()
            };
        }

        [Route("absence")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_CatalogManagement_Edit)]
        public async Task<GetCustomAbsenceWorkflowTypeBindingModel> PostCustomAbsenceWorkflowTypesAsync([FromBody] BaseCustomWorkflowTypeBindingModel workflowType,
            CancellationToken cancellationToken = default)
        {
            // Only Name is copied from the body. Any other property of the base binding model is
            // ignored on create.
            CreateCustomAbsenceWorkflowTypeDto createDto = new CreateCustomAbsenceWorkflowTypeDto
            {
                Name = workflowType.Name
            };
            CustomAbsenceWorkflowTypeDto resultDto = await customWorkflowTypeCore.CreateCustomAbsenceWorkflowTypeAsync(createDto, cancellationToken);
            
            return new GetCustomAbsenceWorkflowTypeBindingModel(resultDto);
        }

        [Route("settings")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_Settings_View)]
        public async Task<GetCustomWorkflowTypeSettingsBindingModel> GetCustomWorkflowTypeSettingsAsync(CancellationToken cancellationToken = default)
        {
            GlobalCustomWorkflowTypeSettingsDto result = await customWorkflowTypeCore.GetAllCustomWorkflowTypeSettingsAsync(cancellationToken);

            return new GetCustomWorkflowTypeSettingsBindingModel(result);
        }

        [Route("settings")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.AbsenceAssist_Settings)]
        public async Task<GetCustomWorkflowTypeSettingsBindingModel> PostCustomWorkflowTypeSettingsAsync(
            [FromBody] PostCustomWorkflowTypeSettingsBindingModel customWorkflowTypeSettingsBindingModel,
            CancellationToken cancellationToken = default)
        {
            // The causes are fetched once per request, with the flag true, and searched in memory
            // for each incoming setting below.
            var activeAbsenceCauses = await absenceCauseCore.GetAbsenceCausesAsync(true, cancellationToken);

            // The Select is lazy: no settings DTO is built until the core enumerates
            // AbsenceSettings, and each enumeration repeats the mapping. A null AbsenceSettings in
            // the body makes Select throw ArgumentNullException. DefaultAbsenceCause becomes null
            // when DefaultAbsenceCauseId matches none of the fetched causes; for example, id 7
            // against causes 3 and 5 gives null.
            SaveCustomWorkflowTypeSettingsDto workflowTypeSettingDto = new SaveCustomWorkflowTypeSettingsDto
            {
                AbsenceSettings = customWorkflowTypeSettingsBindingModel.AbsenceSettings
                    .Select(settings => new SaveCustomAbsenceConcreteWorkflowSettingsDto
                    {
                        Id = settings.Id,
                        IsEnabled = settings.IsEnabled,
                        IsApprovalActivated = settings.IsApprovalActivated,
                        IsExaminationActivated = settings.IsExaminationActivated,
                        IsPreexaminationActivated = settings.IsPreexaminationActivated,
                        DefaultAbsenceCause = activeAbsenceCauses.FirstOrDefault(absenceCause => absenceCause.Id == settings.DefaultAbsenceCauseId)
                    })
            };

            // The core returns the settings as saved, and they are wrapped the same way as in the
            // GET settings route.
            GlobalCustomWorkflowTypeSettingsDto result = await customWorkflowTypeCore.SaveAllCustomWorkflowTypeSettingsAsync(workflowTypeSettingDto, cancellationToken);

            return new GetCustomWorkflowTypeSettingsBindingModel(result);
        }

        #endregion
    }
}
