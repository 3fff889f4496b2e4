/*
 * Starts time-account list exports through POST routes for all staff, for one staff member, or for
 * the staff of one staff group. Each action turns the bound body into a
 * TimeAccountListExportParametersDto carrying the current user id. It then calls the matching
 * method on the injected export core and returns that call's long inside a ResultBindingModel.
 * Period handling, if any, lies in the DTO conversion and the core, because the controller reads
 * no period itself.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeAccountList;
using JetBrains.Annotations;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation
{
	/// <summary>
	/// Controller für: Export Auswertung »Bewegungsliste«
	/// </summary>
	[RoutePrefix("api/evaluation-export/time-account-list")]
	[System.Web.Http.Authorize]
	public class TimeAccountListExportController : TMWeb.TMWebApi.Controllers.TMWebBaseController
	{
		/// <summary>
		/// Constructor-injected export core shared by all actions and never reassigned.
		/// </summary>
		private readonly IEvaluationExportExecutionCore evaluationExportExecutionCore;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="evaluationExportExecutionCore">ctor-inject</param>
		public TimeAccountListExportController([NotNull] IEvaluationExportExecutionCore evaluationExportExecutionCore)
		{
			// Assigned without a runtime check; NotNull here is a static-analysis annotation only.
			this.evaluationExportExecutionCore = evaluationExportExecutionCore;
		}

		/// <summary>
		/// Exportiert die Bewegungsliste für alle Mitarbeiter eines Standortes im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-all-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForAllStaff([System.Web.Http.FromBody] [NotNull] TimeAccountListExportParametersForAllStaffBindingModel exportParameters)
		{
			// Web API binds an absent body as null, so the check must come before ToDto.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			// Combines the body's settings with the caller's user id from the base controller; the
			// core receives only this DTO for the all-staff scope.
			TimeAccountListExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The core's long is returned unchanged inside the result model.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateTimeAccountListForAllStaffAsync(exportParametersDto));
		}

		/// <summary>
		/// Exportiert die Bewegungsliste für einen Mitarbeiter im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-single-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForSingleStaff([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] TimeAccountListExportParametersForSingleStaffBindingModel exportParameters)
		{
			// Checked before ToDto and before StaffId is read from the body.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			TimeAccountListExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// StaffId comes from the body, which carries AccessResource, and is passed as its own
			// argument next to the DTO.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateTimeAccountListForSingleStaffAsync(exportParametersDto, exportParameters.StaffId));
		}

		/// <summary>
		/// Exportiert die Bewegungsliste für einen Mitarbeiter-Gruppe im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-staff-of-staff-group")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForStaffOfStaffGroup([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] TimeAccountListExportParametersForStaffOfStaffGroupBindingModel exportParameters)
		{
			// Checked before ToDto and before StaffGroupId is read from the body.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			TimeAccountListExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The group id from the AccessResource-marked body goes to the core alongside the DTO.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateTimeAccountListForStaffOfStaffGroupAsync(exportParametersDto, exportParameters.StaffGroupId));
		}
	}
}
