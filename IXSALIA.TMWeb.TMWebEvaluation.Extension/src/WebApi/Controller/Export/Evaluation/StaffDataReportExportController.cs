/*
 * Accepts POST requests that start a staff master-data report export for all staff, for one staff
 * member, or for the staff of one staff group. Each action converts its body into a
 * StaffDataReportExportParametersDto stamped with the current user id and hands it to the injected
 * export core. The core's long result comes back wrapped in a ResultBindingModel. Unlike the
 * credited-time overview, no period is resolved here. Any staff or group id goes to the core as a
 * separate argument. The third action reuses the name InitiateForSingleStaff as an overload,
 * distinguished by its parameter type and reached through its own route.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffData;
using JetBrains.Annotations;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation
{
	/// <summary>
	/// Controller für: Export Auswertung »Mitarbeiter-Stammdatenauswertung «
	/// </summary>
	[RoutePrefix("api/evaluation-export/staff-data-report")]
	public class StaffDataReportExportController : TMWeb.TMWebApi.Controllers.TMWebBaseController
	{
		/// <summary>
		/// Injected export core used by every action; readonly, so it is assigned only in the
		/// constructor.
		/// </summary>
		private readonly IEvaluationExportExecutionCore evaluationExportExecutionCore;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="evaluationExportExecutionCore">ctor-inject</param>
		public StaffDataReportExportController([NotNull] IEvaluationExportExecutionCore evaluationExportExecutionCore)
		{
			// No runtime null check: the NotNull annotation only informs static analysis.
			this.evaluationExportExecutionCore = evaluationExportExecutionCore;
		}

		/// <summary>
		/// Exportiert die Stammdatenauswertung für alle Mitarbeiter eines Standortes.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-all-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForAllStaff([System.Web.Http.FromBody] [NotNull] StaffDataReportExportParametersForAllStaffBindingModel exportParameters)
		{
			// A missing request body binds to null, so the check precedes the ToDto call that
			// reads it.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			// The same DTO type is produced for all three scopes; scope is expressed only by which
			// core method is called and by the extra id argument.
			StaffDataReportExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The core's long is wrapped directly, with no further processing in the controller.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateStaffDataReportForAllStaffAsync(exportParametersDto));
		}

		/// <summary>
		/// Exportiert die Stammdatenauswertung für einen Mitarbeiter eines Standortes.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-single-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForSingleStaff([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] StaffDataReportExportParametersForSingleStaffBindingModel exportParameters)
		{
			// Guards the body before both ToDto and the StaffId read.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			StaffDataReportExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// The staff id is taken from the AccessResource-marked body and passed beside the DTO
			// rather than inside it.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateStaffDataReportForSingleStaffAsync(exportParametersDto, exportParameters.StaffId));
		}

		/// <summary>
		/// Exportiert die Stammdatenauswertung für alle Mitarbeiter eines Mitarbeiter-Gruppe.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-staff-of-staff-group")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForSingleStaff([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] StaffDataReportExportParametersForStaffOfStaffGroupBindingModel exportParameters)
		{
			// Guards the body before ToDto and the StaffGroupId read.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			StaffDataReportExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// Passes the group id from the body; this overload is selected by the
			// staff-of-staff-group route, not by its name.
			return new ResultBindingModel<long>(evaluationExportExecutionCore.InitiateStaffDataReportForStaffOfStaffGroupAsync(exportParametersDto, exportParameters.StaffGroupId));
		}
	}
}
