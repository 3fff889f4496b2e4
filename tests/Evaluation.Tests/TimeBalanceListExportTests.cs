/*
 * Checks the time balance list export for all staff in XLSX and CSV, and how a calculated month's
 * correction and deduction reach the exported month. The theory creates a second staff member with
 * one booked day once, through the static task shared by both cases. It then starts the export
 * through the controller and extracts the one non-result entry from the ZIP user document. Rows
 * from either format become string arrays, and cells are looked up by the German header names in
 * the first row. The fact builds the calculation DTOs in memory and converts them without the
 * database.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Ionic.Zip;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.Evaluation;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using Xunit;

namespace Evaluation.Tests
{
	/// <summary>
	/// W4 time balance list export for all staff: Erika of the fixture and Max, under her contract, who booked 07:00-17:00 on the first Monday of last month.
	/// </summary>
	[Collection("Evaluation")]
	public class TimeBalanceListExportTests
	{
		/// <summary>Made by the first test of the class that needs it; the tests of a class run one after the other.</summary>
		private static Task<DateTime> maxsBookedDay;
		private readonly EvaluationFixture fixture;

		public TimeBalanceListExportTests(EvaluationFixture fixture) => this.fixture = fixture;

		/// <summary>
		/// Creates staff number 41 with Erika's contract of last month, assigned from one month
		/// earlier so that the assignment spans all of last month. It books Come at 07:00 and Go at
		/// 17:00 on the first Monday on or after fixture.LastMonth, and returns that day.
		/// </summary>
		private async Task<DateTime> CreateMaxWithBookedDayAsync()
		{
			var resolver = DependencyResolving.GetResolver();
			var maxId = (await resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 41, Forename = "Max", Surname = "Saldo" })).Id;
			var contracts = resolver.Resolve<IContractCore>();
			var contract = await contracts.GetContractOfStaffAsync(fixture.StaffId, new Date(fixture.LastMonth));
			await contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = maxId, ContractId = contract.ContractId, StartOfAssignment = new Date(fixture.LastMonth.AddMonths(-1)) });
			// DayOfWeek counts Sunday as 0, so (8 - d) % 7 is the distance to the next Monday:
			// Wednesday (3) gives 5, Monday (1) gives 0 and Sunday (0) gives 1.
			var monday = fixture.LastMonth.AddDays((8 - (int)fixture.LastMonth.DayOfWeek) % 7);
			foreach (var (type, hours) in new[] { (BookingType.Come, 7), (BookingType.Go, 17) })
			{
				// The same instant is used for the client, server and calculation timestamps, so
				// the booking lands at that hour whichever timestamp the calculation reads.
				var timestamp = new DateTimeOffset(monday.AddHours(hours));
				await resolver.Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = maxId, BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp });
			}
			return monday;
		}

		[Theory]
		[InlineData(EvaluationExportFileType.XLSX)]
		[InlineData(EvaluationExportFileType.CSV)]
		public async Task WorkbookShowsEveryStaffsDaysAndMonthResults(EvaluationExportFileType fileType)
		{
			// ??= stores the Task and not its result, so the XLSX and CSV cases await the same
			// creation and Max is booked only once.
			var monday = await (maxsBookedDay ??= CreateMaxWithBookedDayAsync());
			// From and To name the same month, so the export covers exactly the month of the
			// booked Monday.
			var months = new EvaluationMonthRangeBindingModel { From = new CalendarMonthBindingModel { Year = monday.Year, Month = (YearMonth)monday.Month }, To = new CalendarMonthBindingModel { Year = monday.Year, Month = (YearMonth)monday.Month } };
			// The file type is cast between the two enums by number, so both enums must number
			// XLSX and CSV alike.
			var document = await fixture.NewUserDocumentAsync(() => Task.FromResult(fixture.Controller<TimeBalanceListExportController>().InitiateForAllStaff(new TimeBalanceListExportParametersForAllStaffBindingModel { FileType = (EvaluationExportFileTypeWebApi)fileType, CalculationMonths = months })), UserDocumentType.EvaluationExportFile);
			var file = new MemoryStream();
			using (var zip = ZipFile.Read(await DependencyResolving.GetResolver().Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(document.Id)))
			{
				// Single throws unless the archive holds exactly one entry besides the result CSV.
				zip.Entries.Single(entry => entry.FileName != $"{Resources.ResultFileNameWithoutExtension}.csv").Extract(file);
			}
			// The stream is at its end after extraction and must be rewound before it is parsed.
			file.Position = 0;
			// XLSX rows take the formatted strings of cells 1 to the row's last used cell. CSV is
			// decoded as UTF-8, stripped of its BOM and split on CRLF. The regex then reads each
			// field, quoted fields included, so a,"b,c",d gives a, b,c and d; doubled quotes
			// inside a field stay doubled.
			var rows = fileType == EvaluationExportFileType.XLSX
				? new XLWorkbook(file).Worksheet(1).RowsUsed().Select(row => row.Cells(1, row.LastCellUsed().Address.ColumnNumber).Select(cell => cell.GetFormattedString()).ToArray()).ToList()
				: Encoding.UTF8.GetString(file.ToArray()).TrimStart('\uFEFF').Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(line => Regex.Matches(line, "(?:^|,)(\"(?:[^\"]|\"\")*\"|[^,]*)").Cast<Match>().Select(match => match.Groups[1].Value.Trim('"')).ToArray()).ToList();
			// A header that is missing gives index -1, and a row that is too short gives no
			// element; both give an empty string instead of throwing.
			string Cell(string[] row, string header) => row.ElementAtOrDefault(Array.IndexOf(rows[0], header)) ?? string.Empty;
			// Reads hh:mm with an optional sign, so "-01:30" gives -1 * (1 + 30/60) = -1.5.
			double Hours(string time) => (time.StartsWith("-") ? -1 : 1) * time.TrimStart('-').Split(':').Select(double.Parse).Aggregate((hours, minutes) => hours + minutes / 60);

			var daysInMonth = DateTime.DaysInMonth(monday.Year, monday.Month);
			// Each staff member has one row per calendar day plus one month sum row.
			Assert.Equal(daysInMonth + 1, rows.Count(row => Cell(row, "Name") == "Muster, Erika"));
			var maxsRows = rows.Where(row => Cell(row, "Name") == "Saldo, Max").ToList();
			Assert.Equal(daysInMonth + 1, maxsRows.Count);
			// The date column uses dd.MM.yyyy, so the Monday is matched in that format.
			var bookedDay = maxsRows.Single(row => Cell(row, "Datum") == monday.ToString("dd.MM.yyyy"));
			Assert.Equal("07:00 - 17:00", Cell(bookedDay, "Gebuchtes Paar"));
			Assert.Equal(10, Hours(Cell(bookedDay, "Gebuchte Arbeitszeit")));
			// The target of the booked Monday is 8 hours, against 10 booked.
			Assert.Equal(8, Hours(Cell(bookedDay, "Soll")));
			// The sum row comes after the day rows, so it is the last of Max's rows.
			var month = maxsRows.Last();
			Assert.StartsWith("Summe ", Cell(month, "Datum"));
			// With 21 working days the month target is 8 * 21 = 168 hours.
			Assert.Equal(8 * fixture.WorkingDaysOfLastMonth, Hours(Cell(month, "Soll")));
			// Only the Monday is booked, so the change equals that day's actual time minus the
			// month target, for example x - 168 with 21 working days, compared to 3 decimal
			// places.
			Assert.Equal(Hours(Cell(bookedDay, "Ist Tag")) - 8 * fixture.WorkingDaysOfLastMonth, Hours(Cell(month, "Saldoänderung ohne Korrektur")), 3);
		}

		/// <summary>The month's working time correction is the month's correction due to working time period violations, not its deduction.</summary>
		[Fact]
		public void MonthShowsItsWorkingTimeCorrection()
		{
			var definition = new MonthDefinitionDto { Year = 2024, Month = YearMonth.March };
			var evaluatedMonth = new EvaluatedMonthDto(definition)
			{
				Validity = WorkingDayValidityType.Valid,
				Evaluation = new EvaluatedMonthResultDto { TotalBookedWorkingTimesDeduction = TimeSpan.FromMinutes(45), TotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations = TimeSpan.FromMinutes(10) }
			};
			// A single month with an empty week array, so the conversion reads only the month's
			// evaluation.
			var timeBalanceList = new IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList.TimeBalanceListDto(new StaffDto { Id = 1 }, new IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList.MonthOfTimeBalanceListDto(definition, evaluatedMonth, new IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList.WeekOfTimeBalanceListDto[0]));

			var month = timeBalanceList.ToTimeBalanceListDto().Month;

			// 10 minutes comes from the violations correction; getting 45 here would mean the
			// deduction had been mapped instead.
			Assert.Equal(TimeSpan.FromMinutes(10), month.WorkingTimesCorrection);
			Assert.Equal(TimeSpan.FromMinutes(45), month.TotalBookedWorkingTimesDeduction);
		}
	}
}
