/*
 * Turns a POST request for a credited-time overview export into a call on the injected export
 * core, for three scopes: all staff, one staff member, or the staff of one staff group. Each
 * action builds a DTO from the body and the current user id, then calls GetSelectedPeriod, which
 * yields either a date frame or a calculation month range. The action calls the core overload that
 * matches whichever of the two is set and returns the core's long wrapped in a ResultBindingModel.
 * Access is declared through the class-level Authorize attribute and the per-action feature and
 * restriction attributes.
 */
using System;
using System.Web.Http;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview;
using PeriodSelection = IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview.PeriodSelection;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation
{
	/// <summary>
	/// Controller für: Export Auswertung »Gutschriftsübersicht«
	/// </summary>
	[RoutePrefix("api/evaluation-export/credited-time-overview")]
	[System.Web.Http.Authorize]
	public class CreditedTimeOverviewExportController : TMWeb.TMWebApi.Controllers.TMWebBaseController
	{
		/// <summary>
		/// Export core injected through the constructor and shared by all three actions; being
		/// readonly, it is fixed for the controller's lifetime.
		/// </summary>
		private readonly IEvaluationExportExecutionCore evaluationExportExecutionCore;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="evaluationExportExecutionCore">ctor-inject</param>
		public CreditedTimeOverviewExportController([NotNull] IEvaluationExportExecutionCore evaluationExportExecutionCore)
		{
			// Stored as given: NotNull is a JetBrains analysis annotation and performs no runtime
			// check.
			this.evaluationExportExecutionCore = evaluationExportExecutionCore;
		}

		/// <summary>
		/// Exportiert die Gutschriftsübersicht für alle Mitarbeiter eines Standortes im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-all-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForAllStaff([System.Web.Http.FromBody] [NotNull] CreditedTimeOverviewExportParametersForAllStaffBindingModel exportParameters)
		{
			// A missing JSON body binds to null in Web API, so this check runs before ToDto
			// dereferences the parameters.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			// The DTO carries the calling user's id from the base controller together with the
			// body's export settings; the period is resolved separately below.
			CreditedTimeOverviewExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());

			// Returns a tuple in which, for every supported selection type, exactly one element is
			// non-null: Item1 is the date frame, Item2 the month range.
			var selectedPeriod = GetSelectedPeriod(exportParameters);
			IDateFrame selectedDateFrame = selectedPeriod.Item1;
			CalculationMonthRangeDto selectedMonthRange = selectedPeriod.Item2;

			// Picks the overload from the non-null tuple element: for type Dates the frame is set
			// and the date-frame overload runs; for type Months the frame is null, so the
			// month-range overload receives the range.
			long jobId = selectedDateFrame != null
					? evaluationExportExecutionCore.InitiateCreditedTimesOverviewForAllStaff(exportParametersDto, selectedDateFrame)
					: evaluationExportExecutionCore.InitiateCreditedTimesOverviewForAllStaff(exportParametersDto, selectedMonthRange);

			// The core's long is returned to the client wrapped in the shared result model.
			return new ResultBindingModel<long>(jobId);
		}

		/// <summary>
		/// Exportiert die Gutschriftsübersicht für einen Mitarbeiter im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-single-staff")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForSingleStaff([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] CreditedTimeOverviewExportParametersForSingleStaffBindingModel exportParameters)
		{
			// Runs before the body is read for ToDto or StaffId.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			CreditedTimeOverviewExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());
			// Read from the body, which is marked AccessResource, unlike the all-staff body; the
			// id is passed to the core separately from the DTO.
			long staffId = exportParameters.StaffId;

			var selectedPeriod = GetSelectedPeriod(exportParameters);
			IDateFrame selectedDateFrame = selectedPeriod.Item1;
			CalculationMonthRangeDto selectedMonthRange = selectedPeriod.Item2;

			// Same dispatch as the all-staff action, with the staff id passed before the period
			// argument.
			long jobId = selectedDateFrame != null
					? evaluationExportExecutionCore.InitiateCreditedTimesOverviewForSingleStaff(exportParametersDto, staffId, selectedDateFrame)
					: evaluationExportExecutionCore.InitiateCreditedTimesOverviewForSingleStaff(exportParametersDto, staffId, selectedMonthRange);

			return new ResultBindingModel<long>(jobId);
		}

		/// <summary>
		/// Exportiert die Gutschriftsübersicht für einen Mitarbeiter-Gruppe im angegebenen Zeitraum.
		/// </summary>
		/// <param name="exportParameters">notNull</param>
		/// <remarks>
		/// Ermöglicht kartesische Multiplikation.
		/// </remarks>
		[System.Web.Http.HttpPost]
		[Route("initiate-for-staff-of-staff-group")]
		[TMWebApi.Authorization.VerifyFeature(TMWebApi.Features.FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM)]
		[TMWebApi.Attributes.CheckRestrictions]
		public ResultBindingModel<long> InitiateForStaffOfStaffGroup([System.Web.Http.FromBody] [NotNull] [TMWebApi.Authorization.AccessResource] CreditedTimeOverviewExportParametersForStaffOfStaffGroupBindingModel exportParameters)
		{
			// Runs before the body is read for ToDto or StaffGroupId.
			CheckUtilsForAspNet.EnsureNotNull(exportParameters);

			CreditedTimeOverviewExportParametersDto exportParametersDto = exportParameters.ToDto(GetUserId());
			// The group id comes from the AccessResource-marked body and is passed to the core
			// alongside the DTO.
			long staffGroupId = exportParameters.StaffGroupId;

			var selectedPeriod = GetSelectedPeriod(exportParameters);
			IDateFrame selectedDateFrame = selectedPeriod.Item1;
			CalculationMonthRangeDto selectedMonthRange = selectedPeriod.Item2;

			// Same dispatch on the non-null tuple element, here for the group-scoped core
			// overloads.
			long jobId = selectedDateFrame != null
					? evaluationExportExecutionCore.InitiateCreditedTimesOverviewForStaffOfStaffGroup(exportParametersDto, staffGroupId, selectedDateFrame)
					: evaluationExportExecutionCore.InitiateCreditedTimesOverviewForStaffOfStaffGroup(exportParametersDto, staffGroupId, selectedMonthRange);

			return new ResultBindingModel<long>(jobId);
		}

		/// <summary>
		/// Shared by all three actions through the common base binding model, so every scope
		/// resolves its period by the same rules.
		/// </summary>
		private (IDateFrame dateFrame, CalculationMonthRangeDto monthRange) GetSelectedPeriod(BaseCreditedTimeOverviewExportParametersBindingModel exportParameters)
		{
			// Checked here too because the helper dereferences PeriodSelection immediately below.
			IXSALIA.Library.Utils.Common.CheckUtils.EnsureNotNull(exportParameters);

			// The selection type alone decides which conversion runs; the other tuple element is
			// left null.
			switch (exportParameters.PeriodSelection.Type)
			{
				// A date-based selection becomes a date frame, and the month range stays null.
				case PeriodSelection.PeriodSelectionTypeWebApi.Dates:
					return (exportParameters.PeriodSelection.ToDateFrame(), null);

				// A month-based selection becomes a calculation month range, and the date frame
				// stays null.
				case PeriodSelection.PeriodSelectionTypeWebApi.Months:
					CalculationMonthRangeDto monthRangeDto = exportParameters.PeriodSelection.ToCalculationMonthRangeDto();
					return (null, monthRangeDto);

				// Any other enum value, including one added later, ends the request with
				// NotSupportedException and no core call is made.
				default:
					throw new NotSupportedException($"not implemented for {exportParameters.PeriodSelection.Type}");
			}
		}
	}
}
