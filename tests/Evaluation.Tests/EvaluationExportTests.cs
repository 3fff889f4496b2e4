/*
 * Integration tests of the evaluation exports and of the staff info PDF. Each export test hands a
 * controller action of the fixture to fixture.NewUserDocumentAsync and gets back the user document
 * of the named type that the action produced. The test then opens that document's zip with
 * Ionic.Zip and checks its entry names and sizes, or, for PDFs, the text strings PdfSharp reads
 * from the page content. ExportAsync maps each evaluation type to its controller's single-staff
 * action, and StaffDataExportAsync runs the all-staff staff data export and returns the texts of
 * each PDF. LastMonth is derived from today's date, so the month under test moves with the run
 * date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using Ionic.Zip;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEvaluation.Extension;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export;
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
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.StaffData;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;
using PdfResources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;

namespace Evaluation.Tests
{
	/// <summary>
	/// The evaluation exports (W4-W8) as the program reaches them: the initiate-for-single-staff action of each export controller,
	/// resolved from the program's container, queues the export, which stores its file with the result file as zip user document of the initiator.
	/// </summary>
	[Collection("Evaluation")]
	public class EvaluationExportTests
	{
		/// <summary>
		/// The collection fixture provides the controllers, the staff id the single-staff exports
		/// use and the document helper.
		/// </summary>
		private readonly EvaluationFixture fixture;

		public EvaluationExportTests(EvaluationFixture fixture) => this.fixture = fixture;

		/// <summary>
		/// Resolves through the program's dependency resolver, not through the fixture.
		/// </summary>
		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		/// <summary>
		/// Built anew on each access from today's date: a run on 2024-03-15 gives the calendar
		/// month February 2024.
		/// </summary>
		private static CalculationMonthDto LastMonth => new CalculationMonthDto(new Month(DateTime.Today.AddMonths(-1)), MonthType.CalendarMonth);

		/// <summary>The initiate-for-single-staff action of the type's export controller; the queue stores the result as user document.</summary>
		private Task ExportAsync(ExportedEvaluationType type, EvaluationExportFileType fileType)
		{
			// The first and last day of last month, used for the date selection of the credited
			// time overview.
			var lastMonth = LastMonth.ToDateFrameForCalendarMonth();
			// The range runs from last month to last month, so the time balance list covers one
			// month only.
			var months = new EvaluationMonthRangeBindingModel { From = new CalendarMonthBindingModel { Year = LastMonth.Year, Month = LastMonth.YearMonth }, To = new CalendarMonthBindingModel { Year = LastMonth.Year, Month = LastMonth.YearMonth } };
			// Each type goes to its own controller; StaffLeaveInfo and any other value fall to the
			// default case. The credited time overview and the time account list take no file
			// type, so fileType does not reach them. The other actions get fileType converted to
			// the web API enum by its numeric value.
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
			// The actions are called synchronously, so a completed task is returned to satisfy the
			// task-returning delegate the caller passes on.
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
			// Runs the export and gets the evaluation export file it stored as a user document.
			var document = await fixture.NewUserDocumentAsync(() => ExportAsync(type, fileType), UserDocumentType.EvaluationExportFile);

			// The name starts with the translated type, the word for "for" and the fixture staff's
			// full name.
			Assert.StartsWith($"{TranslationUtils.TranslateExportedEvaluationType(type)} {Resources.For} Erika Muster - ", document.OriginalName);
			using (var zip = ZipFile.Read(await Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(document.Id)))
			{
				// The zip must hold exactly two entries, compared without regard to order. One is
				// the result file with a .csv extension. The other is named like the document with
				// the file type's lower-case extension, for example XLSX gives .xlsx.
				Assert.Equal(new[] { $"{Resources.ResultFileNameWithoutExtension}.csv", Path.ChangeExtension(document.OriginalName, fileType.ToString().ToLower()) }.OrderBy(name => name), zip.EntryFileNames.OrderBy(name => name));
				// Neither entry may be empty.
				Assert.True(zip.Entries.All(entry => entry.UncompressedSize > 0));
			}
		}

		[Fact]
		public async Task ExportThatCannotBeRenderedIsStillStoredMarkedAsNotSuccessful()
		{
			// With file type value 0 the leave export is expected to fail rendering, and the test
			// checks that a document is stored anyway.
			var document = await fixture.NewUserDocumentAsync(() => ExportAsync(ExportedEvaluationType.StaffLeaveInfo, (EvaluationExportFileType)0), UserDocumentType.EvaluationExportFile);

			// The failure is marked by the name's prefix.
			Assert.StartsWith(Resources.PrefixForNotSuccessfulGeneration + " ", document.OriginalName);
			using (var zip = ZipFile.Read(await Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(document.Id)))
			{
				// Only the result file is zipped, since no export file was produced.
				Assert.Equal($"{Resources.ResultFileNameWithoutExtension}.csv", zip.EntryFileNames.Single());
			}
		}

		/// <summary>
		/// Walks PdfSharp content recursively. A string yields its value, operators and sequences
		/// yield the texts of their parts, and numbers or names yield nothing, so text strings come
		/// out in content order.
		/// </summary>
		private static IEnumerable<string> Texts(CObject content) => content is CString text ? new[] { text.Value } : content is COperator op ? op.Operands.SelectMany(Texts) : content is CSequence sequence ? sequence.SelectMany(Texts) : Enumerable.Empty<string>();

		/// <summary>The texts the pages of each PDF of the staff data export of last month (W10) with the given sections show, by file name.</summary>
		private async Task<IDictionary<string, List<string>>> StaffDataExportAsync(SelectedEvaluationsOfStaffDataExportBindingModel evaluations)
		{
			// Runs the all-staff staff data export with the chosen sections and a default
			// provisioning configuration.
			var document = await fixture.NewUserDocumentAsync(() => fixture.Controller<StaffDataExportController>().InitiateForAllStaffAsync(new StaffDataExportParametersForAllStaffBindingModel { Evaluations = evaluations, ProvisioningConfiguration = new ProvisioningConfigurationBindingModel() }), UserDocumentType.StaffDataExportZipFile);
			// The prefix in the name would mean the generation failed.
			Assert.DoesNotContain(Resources.PrefixForNotSuccessfulGeneration, document.OriginalName);
			using (var zip = ZipFile.Read(await Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(document.Id)))
			{
				// Only the .pdf entries are read, keyed by their file names.
				return zip.Entries.Where(entry => entry.FileName.EndsWith(".pdf")).ToDictionary(entry => entry.FileName, entry =>
				{
					var pdf = new MemoryStream();
					entry.Extract(pdf);
					// The texts of all pages of one PDF, in page order, are joined into one list.
					return PdfReader.Open(pdf, PdfDocumentOpenMode.Import).Pages.Cast<PdfSharp.Pdf.PdfPage>().SelectMany(page => Texts(ContentReader.ReadContent(page))).ToList();
				});
			}
		}

		/// <summary>
		/// A selection of last calendar month, reused for each section that takes a month.
		/// </summary>
		private static SelectCalculationMonthForEvaluationBindingModel LastMonthSelection => new SelectCalculationMonthForEvaluationBindingModel { CalculationMonth = new CalculationMonthBindingModel { Year = LastMonth.Year, Month = LastMonth.YearMonth, Type = MonthSelectionTypeWebApi.CalendarMonth } };

		/// <summary>W10 with only the time account information: the month definition of the selected month is found, so every staff gets a PDF.</summary>
		[Fact]
		public async Task StaffDataExportOfTimeAccountInformationGivesEveryStaffAPdf()
		{
			var pdfs = await StaffDataExportAsync(new SelectedEvaluationsOfStaffDataExportBindingModel { TimeAccountInformation = LastMonthSelection });

			// One PDF is expected for each staff the staff core returns.
			Assert.Equal((await Resolve<IStaffCore>().GetStaffAsync()).Count(), pdfs.Count);
			Assert.All(pdfs.Values, texts => Assert.Contains(PdfResources.HeaderTimeAccountTrend, texts));
		}

		/// <summary>Two staff of the same name each keep their own export file.</summary>
		[Fact]
		public async Task StaffOfTheSameNameKeepTheirOwnExportFiles()
		{
			// The creator is disposed at the end of the test by the using declaration.
			using var creator = new ExportZipFileCreator();

			// Both staff share forename and surname and differ only in id.
			await creator.AddExportFileForStaffAsync(new MemoryStream(new byte[] { 1 }), new StaffDto { Id = 1, Forename = "Max", Surname = "Muster" });
			await creator.AddExportFileForStaffAsync(new MemoryStream(new byte[] { 2 }), new StaffDto { Id = 2, Forename = "Max", Surname = "Muster" });

			// Looked up by id, each file must still hold its own single byte, so the second did
			// not overwrite the first.
			Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(creator.GetExportFileForStaff(1).FullName));
			Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(creator.GetExportFileForStaff(2).FullName));
		}

		/// <summary>X4: a booked past day of the reported month prints its day total and balance, and its correction is listed; a correction of a
		/// neighbouring month's day shown in the first (or last) week is not.</summary>
		[Fact]
		public async Task StaffInfoPdfShowsTheValuesAndCorrectionsOfThePastDays()
		{
			// The staff is created here so that its PDF can be found later by the surname "Probe".
			var staffId = (await Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 42, Forename = "Paula", Surname = "Probe" })).Id;
			var firstDay = LastMonth.ToDateFrameForCalendarMonth().FirstDate;
			// Goes back to the Monday of the month's first week: (DayOfWeek + 6) % 7 counts the
			// days since Monday. For a Wednesday that is (3 + 6) % 7 = 2 days back, and for a
			// Monday 0 days.
			var mondayOfFirstWeek = firstDay.DateTime.AddDays(-((int)firstDay.DateTime.DayOfWeek + 6) % 7);
			var contracts = Resolve<IContractCore>();
			// The new staff gets the fixture staff's contract from that Monday, so the previous
			// month's days of the first week are covered as well.
			await contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = staffId, ContractId = (await contracts.GetContractOfStaffAsync(fixture.StaffId, firstDay)).ContractId, StartOfAssignment = new Date(mondayOfFirstWeek) });
			// The first Tuesday at least seven days after the first day, which falls inside the
			// month and outside its first week.
			var day = firstDay.DateTime.AddDays(7);
			while (day.DayOfWeek != DayOfWeek.Tuesday) day = day.AddDays(1);
			// Come at 7:00 and go at 17:00 on that Tuesday.
			foreach (var (type, hour) in new[] { (BookingType.Come, 7), (BookingType.Go, 17) })
			{
				var timestamp = new DateTimeOffset(day.AddHours(hour));
				await Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = staffId, BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp });
			}
			// Creates a leave cause with abbreviation "PU", so its abbreviation can be found in
			// the PDF.
			var leave = (await Resolve<IAbsenceCauseCore>().CreateDefaultAbsenceCausesAsync(new[] { new CreateDefaultAbsenceCauseDto { AbsenceCauseType = AbsenceCauseType.Leave, Name = "Probeurlaub", Abbreviation = "PU" } })).Single();
			// A full day of that leave on the Wednesday after the booked day.
			await Resolve<IStaffAbsenceCore>().CreateAbsenceAsync(new StaffAbsenceDto(leave.Id, staffId) { FirstDayOfAbsence = new Date(day.AddDays(1)), LastDayOfAbsence = new Date(day.AddDays(1)), DayEvaluation = AbsenceDayEvaluationType.Full, CalculationTypeForAbsenceDuration = CalculationForAbsenceDurationType.RemainingAllocatedTime });
			// A correction of one hour on the booked day, with a comment the PDF must list.
			await Resolve<ITimeAccountCorrectionCore>().CreateVariableTimeAccountCorrectionAsync(new VariableTimeAccountCorrectionDto { StaffId = staffId, WorkingDay = new Date(day), CreditedHours = TimeSpan.FromHours(1), Comment = "Probekorrektur" });
			// The Monday of the first week when it lies in the previous month, otherwise the first
			// day of the next month.
			var neighbour = mondayOfFirstWeek != firstDay.DateTime ? mondayOfFirstWeek : LastMonth.ToDateFrameForCalendarMonth().LastDate.DateTime.AddDays(1);
			// A correction on that neighbouring day whose comment the PDF must not list.
			await Resolve<ITimeAccountCorrectionCore>().CreateVariableTimeAccountCorrectionAsync(new VariableTimeAccountCorrectionDto { StaffId = staffId, WorkingDay = new Date(neighbour), CreditedHours = TimeSpan.FromMinutes(45), Comment = "Nachbarkorrektur" });
			var configuration = fixture.Controller<ConfigurationForStaffInfoDocumentController>();
			var shown = configuration.GetConfigurationForStaffInfoDocument();
			shown.IsShowingDetailedTimeAccountCorrections = true;
			// Shows the total time of the day and the balance as the result columns, at indexes 0
			// and 1.
			shown.WorkingDayEvaluationResultColumns = new[] { WorkingDayEvaluationResultColumnTypeWebApi.TotalTimeOfDay, WorkingDayEvaluationResultColumnTypeWebApi.Balance }.Select((type, index) => new WorkingDayEvaluationResultColumnWithIndexBindingModel { Type = type, Index = index }).ToList();
			// Stores the edited configuration so the export below prints detailed corrections.
			configuration.EditConfigurationForStaffInfoDocument(shown);

			// Exports the time balance list, the time account information and the leave
			// information.
			var pdfs = await StaffDataExportAsync(new SelectedEvaluationsOfStaffDataExportBindingModel { TimeBalanceList = LastMonthSelection, TimeAccountInformation = LastMonthSelection, LeaveInformation = new SelectYearForEvaluationBindingModel { Year = LastMonth.Year } });

			// Evaluates the booked day through the time balance list core to get the values the
			// PDF must print.
			var evaluated = (await Resolve<ITimeBalanceListCore>().GenerateTimeBalanceListsAsync(new[] { staffId }, LastMonth)).Single().Month.Weeks.SelectMany(week => week.Days).Single(x => x.Date == new Date(day)).EvaluatedWorkingDay;
			// Every PDF must contain both section headers.
			Assert.All(pdfs.Values, pdf => Assert.Empty(new[] { PdfResources.HeaderTimeAccountTrend, PdfResources.HeaderLeaveInformation }.Except(pdf)));
			var texts = pdfs.Single(pdf => pdf.Key.Contains("Probe")).Value;
			// The row of the booked day is the texts after its date up to the next text shaped
			// like dd.MM.yy. For example, 12.03.24 collects everything until 13.03.24.
			var row = texts.SkipWhile(text => text != day.ToString("dd.MM.yy")).Skip(1).TakeWhile(text => !Regex.IsMatch(text, @"^\d\d\.\d\d\.\d\d$")).ToList();
			// The row must show the day's total time and balance formatted as hours and minutes.
			Assert.Contains(FormatUtils.FormatTimeSpanToHourMinuteString(evaluated.Evaluation.TotalTime), row);
			Assert.Contains(FormatUtils.FormatTimeSpanToHourMinuteString(evaluated.Balance.Value), row);
			Assert.Contains("Probekorrektur", texts);
			Assert.DoesNotContain("Nachbarkorrektur", texts);
			// The abbreviation of the leave taken the next day must appear.
			Assert.Contains("PU", texts);
		}

		[Fact]
		public void FewerWorkingDayEvaluationResultsFitPortraitPagesAndPairColumns()
		{
			var configuration = Resolve<IStaffInfoDocumentConfigurationCore>();
			// Asks how many working day evaluation results fit for the given orientation and font
			// size; pairs switches on the booked and adjusted booked working time columns.
			int Amount(OrientationType orientation, double fontSize, bool pairs) => configuration.GetAmountOfPossibleWorkingDayEvaluationResults(new DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
			{
				FontSize = fontSize,
				Orientation = orientation,
				PerBookedWorkingTime = new InformationPerBookedWorkingTimeDto { BookedWorkingTime = pairs, AdjustedBookedWorkingTime = pairs, RawDuration = true }
			});

			// Landscape fits more than portrait at the same font size.
			Assert.True(Amount(OrientationType.Landscape, 8, false) > Amount(OrientationType.Portrait, 8, false));
			// The extra pair of columns reduces the amount.
			Assert.True(Amount(OrientationType.Portrait, 8, false) > Amount(OrientationType.Portrait, 8, true));
			// A font size of 12 fits fewer than 8.
			Assert.True(Amount(OrientationType.Portrait, 8, false) > Amount(OrientationType.Portrait, 12, false));
		}

		/// <summary>Setting no configuration deletes the stored one, so the defaults are shown again.</summary>
		[Fact]
		public void StaffInfoDocumentConfigurationSetToNullIsDeleted()
		{
			var configuration = Resolve<IStaffInfoDocumentConfigurationCore>();
			var stored = configuration.GetConfigurationForStaffInfoDocument();
			stored.FontSizeOfTimeBalanceList = 10.5;
			// Stores a font size of 10.5 first, so that the deletion below has something to
			// remove.
			configuration.SetConfigurationForStaffInfoDocument(stored);

			// Setting null returns null.
			Assert.Null(configuration.SetConfigurationForStaffInfoDocument(null));
			// After the deletion the font size reads 8 again, not the stored 10.5.
			Assert.Equal(8, configuration.GetConfigurationForStaffInfoDocument().FontSizeOfTimeBalanceList);
		}
	}
}
