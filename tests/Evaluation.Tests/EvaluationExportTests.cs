using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using Ionic.Zip;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEvaluation.Extension;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview.PeriodSelection;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using Xunit;

namespace Evaluation.Tests
{
	/// <summary>
	/// The evaluation exports (W4-W8) as the program reaches them: the initiate-for-single-staff action of each export controller,
	/// resolved from the program's container, queues the export, which stores its file with the result file as zip user document of the initiator.
	/// </summary>
	[Collection("Evaluation")]
	public class EvaluationExportTests
	{
		private readonly EvaluationFixture fixture;

		public EvaluationExportTests(EvaluationFixture fixture) => this.fixture = fixture;

		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		private static CalculationMonthDto LastMonth => new CalculationMonthDto(new Month(DateTime.Today.AddMonths(-1)), MonthType.CalendarMonth);

		/// <summary>The initiate-for-single-staff action of the type's export controller; the queue stores the result as user document.</summary>
		private Task ExportAsync(ExportedEvaluationType type, EvaluationExportFileType fileType)
		{
			var lastMonth = LastMonth.ToDateFrameForCalendarMonth();
			var months = new EvaluationMonthRangeBindingModel { From = new CalendarMonthBindingModel { Year = LastMonth.Year, Month = LastMonth.YearMonth }, To = new CalendarMonthBindingModel { Year = LastMonth.Year, Month = LastMonth.YearMonth } };
			switch (type)
			{
				case ExportedEvaluationType.CreditedTimesOverview:
					fixture.Controller<CreditedTimeOverviewExportController>().InitiateForSingleStaff(new CreditedTimeOverviewExportParametersForSingleStaffBindingModel { StaffId = fixture.StaffId, IncludingCustomStaffMasterDataDefinitionIds = new long[0], PeriodSelection = new PeriodSelectionBindingModel { Type = PeriodSelectionTypeWebApi.Dates, StartDate = new PostDateBindingModel { Year = lastMonth.FirstDate.Year, Month = lastMonth.FirstDate.Month, Day = lastMonth.FirstDate.Day }, EndDate = new PostDateBindingModel { Year = lastMonth.LastDate.Year, Month = lastMonth.LastDate.Month, Day = lastMonth.LastDate.Day } } });
					break;
				case ExportedEvaluationType.StaffDataReport:
					fixture.Controller<StaffDataReportExportController>().InitiateForSingleStaff(new StaffDataReportExportParametersForSingleStaffBindingModel { StaffId = fixture.StaffId, FileType = (EvaluationExportFileTypeWebApi)fileType });
					break;
				case ExportedEvaluationType.TimeBalanceList:
					fixture.Controller<TimeBalanceListExportController>().InitiateForSingleStaff(new TimeBalanceListExportParametersForSingleStaffBindingModel { StaffId = fixture.StaffId, FileType = (EvaluationExportFileTypeWebApi)fileType, CalculationMonths = months });
					break;
				case ExportedEvaluationType.TimeAccountList:
					fixture.Controller<TimeAccountListExportController>().InitiateForSingleStaff(new TimeAccountListExportParametersForSingleStaffBindingModel { StaffId = fixture.StaffId, IncludingCustomStaffMasterDataDefinitionIds = new long[0], Month = new CalculationMonthBindingModel { Year = LastMonth.Year, Month = LastMonth.YearMonth, Type = MonthSelectionTypeWebApi.CalendarMonth } });
					break;
				default:
					fixture.Controller<StaffLeaveInfoExportController>().InitiateForSingleStaff(new StaffLeaveInfoExportParametersForSingleStaffBindingModel { StaffId = fixture.StaffId, FileType = (EvaluationExportFileTypeWebApi)fileType, Year = DateTime.Today.Year, IncludingCustomStaffMasterDataDefinitionIds = new long[0] });
					break;
			}
			return Task.CompletedTask;
		}

		[Theory]
		[InlineData(ExportedEvaluationType.CreditedTimesOverview, EvaluationExportFileType.XLSX)]
		[InlineData(ExportedEvaluationType.StaffDataReport, EvaluationExportFileType.CSV)]
		[InlineData(ExportedEvaluationType.TimeBalanceList, EvaluationExportFileType.XLSX)]
		[InlineData(ExportedEvaluationType.TimeAccountList, EvaluationExportFileType.XLSX)]
		[InlineData(ExportedEvaluationType.StaffLeaveInfo, EvaluationExportFileType.CSV)]
		public async Task ExportIsStoredAsZipOfItsFileAndTheResultFile(ExportedEvaluationType type, EvaluationExportFileType fileType)
		{
			var document = await fixture.NewUserDocumentAsync(() => ExportAsync(type, fileType), UserDocumentType.EvaluationExportFile);

			Assert.StartsWith($"{TranslationUtils.TranslateExportedEvaluationType(type)} {Resources.For} Erika Muster - ", document.OriginalName);
			using (var zip = ZipFile.Read(await Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(document.Id)))
			{
				Assert.Equal(new[] { $"{Resources.ResultFileNameWithoutExtension}.csv", Path.ChangeExtension(document.OriginalName, fileType.ToString().ToLower()) }.OrderBy(name => name), zip.EntryFileNames.OrderBy(name => name));
				Assert.True(zip.Entries.All(entry => entry.UncompressedSize > 0));
			}
		}

		[Fact]
		public async Task ExportThatCannotBeRenderedIsStillStoredMarkedAsNotSuccessful()
		{
			var document = await fixture.NewUserDocumentAsync(() => ExportAsync(ExportedEvaluationType.StaffLeaveInfo, (EvaluationExportFileType)0), UserDocumentType.EvaluationExportFile);

			Assert.StartsWith(Resources.PrefixForNotSuccessfulGeneration + " ", document.OriginalName);
			using (var zip = ZipFile.Read(await Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(document.Id)))
			{
				Assert.Equal($"{Resources.ResultFileNameWithoutExtension}.csv", zip.EntryFileNames.Single());
			}
		}

		[Fact]
		public void FewerWorkingDayEvaluationResultsFitPortraitPagesAndPairColumns()
		{
			var configuration = Resolve<IStaffInfoDocumentConfigurationCore>();
			int Amount(OrientationType orientation, double fontSize, bool pairs) => configuration.GetAmountOfPossibleWorkingDayEvaluationResults(new DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
			{
				FontSize = fontSize,
				Orientation = orientation,
				PerBookedWorkingTime = new InformationPerBookedWorkingTimeDto { BookedWorkingTime = pairs, AdjustedBookedWorkingTime = pairs, RawDuration = true }
			});

			Assert.True(Amount(OrientationType.Landscape, 8, false) > Amount(OrientationType.Portrait, 8, false));
			Assert.True(Amount(OrientationType.Portrait, 8, false) > Amount(OrientationType.Portrait, 8, true));
			Assert.True(Amount(OrientationType.Portrait, 8, false) > Amount(OrientationType.Portrait, 12, false));
		}
	}
}
