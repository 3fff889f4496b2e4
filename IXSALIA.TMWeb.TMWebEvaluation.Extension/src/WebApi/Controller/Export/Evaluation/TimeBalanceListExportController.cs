/*
 * Routes POST requests that start a time-balance list export for all staff, one staff member, or
 * the staff of a staff group to the injected export core. Each action null-checks the body and
 * converts it with the current user id into a TimeBalanceListExportParametersDto. It calls the
 * scope's core method and wraps the returned long in a ResultBindingModel. The single-staff and
 * group bodies are marked AccessResource, and their id is passed to the core separately from the
 * DTO.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeBalanceList;
using JetBrains.Annotations;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation
{
	/// <summary>
	/// Controller für: Export Auswertung »Saldenliste«
	/// </summary>
	[RoutePrefix("api/evaluation-export/time-balance-list")]
	[System.Web.Http.Authorize]
	public class TimeBalanceListExportController : TMWeb.TMWebApi.Controllers.TMWebBaseController
	{
		/// <summary>
		/// Export core supplied by constructor injection; every action calls through this one
		/// readonly reference.
		/// </summary>
		private readonly IEvaluationExportExecutionCore evaluationExportExecutionCore;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="evaluationExportExecutionCore">ctor-inject</param>
		public TimeBalanceListExportController([NotNull] IEvaluationExportExecutionCore evaluationExportExecutionCore)
		{
			// Kept as passed in, because the NotNull attribute adds no runtime check.
			this.evaluationExportExecutionCore = evaluationExportExecutionCore;
		}

		/// <summary>
		/// Exportiert die Saldenliste für alle Mitarbeiter eines Standortes im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-all-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForAllStaff([System.Web.Http.FromBody] [NotNull] TimeBalanceListExportParametersForAllStaffBindingModel exportParameters)
		{
			// The body is null when the request carries none, so it is checked before ToDto reads
			// it.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			// The DTO pairs the request's export settings with the calling user's id; only the
			// core call differs between scopes.
			TimeBalanceListExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The long from the core is the action's entire payload, wrapped in the shared result
			// model.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateTimeBalanceListForAllStaffAsync(exportParametersDto));
		}

		/// <summary>
		/// Exportiert die Saldenliste für einen Mitarbeiter im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-single-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForSingleStaff([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] TimeBalanceListExportParametersForSingleStaffBindingModel exportParameters)
		{
			// Runs before ToDto and the StaffId read.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			TimeBalanceListExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// Hands the staff id from the body to the core as a separate argument after the DTO.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateTimeBalanceListForSingleStaffAsync(exportParametersDto, exportParameters.StaffId));
		}

		/// <summary>
		/// Exportiert die Saldenliste für einen Mitarbeiter-Gruppe im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-staff-of-staff-group")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForStaffOfStaffGroup([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] TimeBalanceListExportParametersForStaffOfStaffGroupBindingModel exportParameters)
		{
			// Runs before ToDto and the StaffGroupId read.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			TimeBalanceListExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// Hands the group id from the body to the core together with the DTO; the result is
			// wrapped like the other scopes.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateTimeBalanceListForStaffOfStaffGroupAsync(exportParametersDto, exportParameters.StaffGroupId));
		}
	}
}
