using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffLeaveInfo;
using JetBrains.Annotations;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation
{
	/// <summary>
	/// Controller für: Export Auswertung »Resturlaub und Anspruch«
	/// </summary>
	[RoutePrefix("api/evaluation-export/staff-leave-info")]
	[System.Web.Http.Authorize]
	public class StaffLeaveInfoExportController : TMWeb.TMWebApi.Controllers.TMWebBaseController
	{
		private readonly IEvaluationExportExecutionCore evaluationExportExecutionCore;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="evaluationExportExecutionCore">ctor-inject</param>
		public StaffLeaveInfoExportController([NotNull] IEvaluationExportExecutionCore evaluationExportExecutionCore)
		{
			// The NotNull annotation only documents the contract and is not checked here.
			this.evaluationExportExecutionCore = evaluationExportExecutionCore;
		}

		/// <summary>
		/// Exportiert die Urlaubsauswertung »Resturlaub und Anspruch« für alle Mitarbeiter eines Standortes im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-all-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForAllStaff([System.Web.Http.FromBody] [NotNull] StaffLeaveInfoExportParametersForAllStaffBindingModel exportParameters)
		{
			// The body binds to null when it is missing or unreadable. Checking first keeps ToDto
			// from being called on null.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			// The DTO takes the authenticated user's id, not a value from the request.
			StaffLeaveInfoExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The period selection travels inside the DTO, unlike the credited-time overview,
			// which splits it into separate overloads.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateStaffLeaveInfoForAllStaffAsync(exportParametersDto));
		}

		/// <summary>
		/// Exportiert die Urlaubsauswertung »Resturlaub und Anspruch« für einen Mitarbeiter im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-single-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForSingleStaff([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] StaffLeaveInfoExportParametersForSingleStaffBindingModel exportParameters)
		{
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			StaffLeaveInfoExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The staff id comes from the body that AccessResource checks, so the checked id is
			// the one the job uses.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateStaffLeaveInfoForSingleStaffAsync(exportParametersDto, exportParameters.StaffId));
		}

		/// <summary>
		/// Exportiert die Urlaubsauswertung »Resturlaub und Anspruch« für Mitarbeiter-Gruppe im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-staff-of-staff-group")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForStaffOfStaffGroup([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] StaffLeaveInfoExportParametersForStaffOfStaffGroupBindingModel exportParameters)
		{
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			StaffLeaveInfoExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The group id comes from the body that AccessResource checks and is passed beside the
			// DTO.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateStaffLeaveInfoForStaffOfStaffGroupAsync(exportParametersDto, exportParameters.StaffGroupId));
		}
	}
}
