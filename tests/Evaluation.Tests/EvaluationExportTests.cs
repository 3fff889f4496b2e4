using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using Ionic.Zip;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEvaluation.Extension;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using Xunit;

namespace Evaluation.Tests
{
	/// <summary>
	/// The evaluation exports (W4-W8) as the queue runs them: each core resolved from the module container stores its file
	/// with the result file as zip user document of the initiator.
	/// </summary>
	[Collection("Evaluation")]
	public class EvaluationExportTests
	{
		private readonly EvaluationFixture fixture;

		public EvaluationExportTests(EvaluationFixture fixture) => this.fixture = fixture;

		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		private static CalculationMonthDto LastMonth => new CalculationMonthDto(new Month(DateTime.Today.AddMonths(-1)), MonthType.CalendarMonth);

		private Task ExportAsync(ExportedEvaluationType type, EvaluationExportFileType fileType)
		{
			switch (type)
			{
				case ExportedEvaluationType.CreditedTimesOverview:
					return Resolve<ICreditedTimesOverviewExportCore>().PerformForSingleStaffAsync(new CreditedTimeOverviewExportParametersDto { Initiator = fixture.UserId, FileType = fileType, IncludingCustomStaffMasterDataDefinitionIds = new long[0] }, fixture.StaffId, LastMonth.ToDateFrameForCalendarMonth());
				case ExportedEvaluationType.StaffDataReport:
					return Resolve<IStaffDataReportExportCore>().PerformForSingleStaffAsync(new StaffDataReportExportParametersDto { Initiator = fixture.UserId, FileType = fileType }, fixture.StaffId);
				case ExportedEvaluationType.TimeBalanceList:
					return Resolve<ITimeBalanceListExportCore>().PerformForSingleStaffAsync(new TimeBalanceListExportParametersDto { Initiator = fixture.UserId, FileType = fileType, CalculationMonths = LastMonth.ToCalculationMonthRange() }, fixture.StaffId);
				case ExportedEvaluationType.TimeAccountList:
					return Resolve<ITimeAccountListExportCore>().PerformForSingleStaffAsync(new TimeAccountListExportParametersDto { Initiator = fixture.UserId, FileType = fileType, Month = LastMonth, IncludingCustomStaffMasterDataDefinitionIds = new long[0] }, fixture.StaffId);
				default:
					return Resolve<IStaffLeaveInfoExportCore>().PerformForSingleStaffAsync(new StaffLeaveInfoExportParametersDto { Initiator = fixture.UserId, FileType = fileType, Year = new Eq3Year(DateTime.Today.Year), IncludingCustomStaffMasterDataDefinitionIds = new long[0] }, fixture.StaffId);
			}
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
