/*
 * Checks three exporters by reading their output back: the time account list as an xlsx workbook
 * opened with ClosedXML, and the staff leave information and the export result as CSV text split
 * into lines. Each test builds its input DTOs in memory, calls a generator, rewinds the returned
 * stream and compares single cells or whole lines with the resource strings aliased as R. The
 * expected texts therefore follow whatever those resources resolve to. No database or other state
 * is shared between the tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ClosedXML.Excel;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebExporter.Model.Leave;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Result;
using Xunit;
using R = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;

namespace Exporter.Tests
{
	public class SpreadsheetExportTests
	{
		/// <summary>
		/// Sets both Id and Number to the given number, so the staff-number column can be checked
		/// against the same value. The empty custom master data array gives the exporters no extra
		/// values to write.
		/// </summary>
		private static ExtendedStaffInformationDto Staff(long number, string surname, string forename) =>
			new ExtendedStaffInformationDto { Id = number, Number = number, Surname = surname, Forename = forename, CustomStaffMasterDataValues = new CustomStaffMasterDataValueDto[0] };

		/// <summary>
		/// Returns the whole stream as UTF-8 text split on CRLF with StringSplitOptions.None. Blank
		/// lines between sections keep their index, so a test can address a section by its fixed
		/// position.
		/// </summary>
		private static string[] CsvLines(Stream stream)
		{
			// Rewinds first, so reading starts at the first byte wherever the generator left the
			// position.
			stream.Seek(0, SeekOrigin.Begin);
			// The reader is not disposed, because disposing a StreamReader also closes its stream,
			// which the caller's using block still owns.
			return new StreamReader(stream, Encoding.UTF8).ReadToEnd().Split(new[] { "\r\n" }, StringSplitOptions.None);
		}

		/// <summary>X1: time account list as xlsx, time values rendered as day fractions or as decimal hours, with a sum row.</summary>
		[Theory]
		[InlineData(EvaluationExportTimeSpanRenderingType.AsTimeSpan, 7.5 / 24, 10.0 / 24, "[h]:mm")]
		[InlineData(EvaluationExportTimeSpanRenderingType.AsDouble, 7.5, 10.0, "0.00")]
		public void TimeAccountListIsWrittenAsXlsxWithSumRow(EvaluationExportTimeSpanRenderingType renderingType, double firstTotal, double sum, string format)
		{
			// With AsTimeSpan a duration is written as a fraction of a day in [h]:mm format, so
			// 7.5 hours become 7.5 / 24 = 0.3125. With AsDouble it is written as decimal hours in
			// 0.00 format. The sum of 7.5 and 2.5 hours is 10 hours, giving 10 / 24 ≈ 0.4167 or
			// 10.0.
			var settings = new TimeAccountListExportParametersDto
			{
				FileType = EvaluationExportFileType.XLSX,
				TimeSpanRenderingType = renderingType,
				CustomStaffMasterDataDefinitions = new CustomStaffMasterDataDefinitionDto[0],
				TimeAccountLists = new[]
				{
					new TimeAccountListDto { Staff = Staff(7, "Doe", "Jane"), Sums = new TimeAccountSumForTimeAccountListDto { TotalTime = TimeSpan.FromHours(7.5) } },
					new TimeAccountListDto { Staff = Staff(9, "Roe", "Rick"), Sums = new TimeAccountSumForTimeAccountListDto { TotalTime = TimeSpan.FromHours(2.5) } }
				}
			};

			using (Stream file = new TelerikTimeAccountListExporter().GenerateFile(settings))
			{
				// Rewinds so the workbook is read from the start of the generated stream.
				file.Seek(0, SeekOrigin.Begin);
				using (var workbook = new XLWorkbook(file))
				{
					// Single() also asserts that exactly one worksheet is written.
					IXLWorksheet sheet = workbook.Worksheets.Single();
					// Row 1 is the header and rows 2 and 3 hold the two staff members in input
					// order. Row 4 is the sum row directly below them.
					Assert.Equal(R.TimeAccountList_StaffNumber, sheet.Cell("A1").GetString());
					Assert.Equal(7, sheet.Cell("A2").GetDouble());
					// Column B joins surname and forename with a comma and a space.
					Assert.Equal("Doe, Jane", sheet.Cell("B2").GetString());
					// Compares the numeric cell value to nine decimal places, which absorbs the
					// rounding of day fractions such as 7.5 / 24.
					Assert.Equal(firstTotal, sheet.Cell("D2").Value.GetUnifiedNumber(), 9);
					Assert.Equal(format, sheet.Cell("D2").Style.NumberFormat.Format);
					// The sum row puts its label in column B, where staff rows carry the name, and
					// leaves column C empty.
					Assert.Equal(R.SumLabelForSumRow, sheet.Cell("B4").GetString());
					Assert.Equal(sum, sheet.Cell("D4").Value.GetUnifiedNumber(), 9);
					Assert.True(sheet.Cell("C4").IsEmpty());
				}
			}
		}

		/// <summary>X1: staff leave info as csv: header, one line per staff, sum line.</summary>
		[Fact]
		public void StaffLeaveInfoIsWrittenAsCsv()
		{
			// A single valid staff member with 30 days of basic and total entitlement, 12 taken
			// and 18 residual.
			var settings = new StaffLeaveInfoExportParametersDto
			{
				FileType = EvaluationExportFileType.CSV,
				StaffLeaveInformation = new[]
				{
					new StaffLeaveInformationDto
					{
						Staff = Staff(7, "Doe", "Jane"), IsValid = true,
						StaffLeaveEntitlement = new StaffLeaveEntitlementDto { BasicLeaveEntitlement = 30, TotalLeaveEntitlement = 30 },
						StaffLeaveUsage = new StaffLeaveUsageDto { TakenLeave = 12, ResidualLeave = 18 }
					}
				}
			};

			using (Stream file = new TelerikStaffLeaveInfoExporter().GenerateFile(settings))
			{
				// Index 0 is the header, index 1 the one staff member and index 2 the sum line.
				string[] lines = CsvLines(file);
				// Only the first three header columns are checked; StartsWith leaves the rest of
				// the header free.
				Assert.StartsWith(R.StaffLeaveInfo_StaffNumber + "," + R.StaffLeaveInfo_Name + "," + R.StaffLeaveInfo_BasicLeaveEntitlement, lines[0]);
				// The name field is quoted because it contains the separator. The staff line ends
				// with TRUE from IsValid, a field the sum line leaves empty.
				Assert.Equal("7,\"Doe, Jane\",30,0,0,30,12,,0,0,0,18,TRUE", lines[1]);
				// The sum line has an empty staff-number field and puts the label where the name
				// stands. With one staff member its sums equal that member's values, except the
				// eighth field: empty in the staff line, it is summed as 0.
				Assert.Equal("," + R.SumLabelForSumRow + ",30,0,0,30,12,0,0,0,0,18,", lines[2]);
			}
		}

		/// <summary>X2: the export result csv: summary, problems, error table of failed staff, information table.</summary>
		[Fact]
		public void ExportResultIsWrittenAsCsv()
		{
			// One failed staff member with two error types and one successful staff member with an
			// informative validity detail, so the report gets both an error table and an
			// information table.
			var exportResult = new ExportResultDto
			{
				Overall = OverallResultType.PartiallySuccessful,
				ErrorTypes = new[] { OverallErrorType.StaffInfoExecutionFailed },
				StaffInfo = new[]
				{
					new StaffInfoResultDto { Staff = Staff(7, "Doe", "Jane"), WasSuccessful = false, ValidityDetails = new StaffInfoValidityDetailType[0],
						ErrorTypes = new[] { StaffInfoErrorType.MailAddressNotDefined, StaffInfoErrorType.MailCouldNotBeSent } },
					new StaffInfoResultDto { Staff = Staff(9, "Roe", "Rick"), WasSuccessful = true, ValidityDetails = new[] { StaffInfoValidityDetailType.InformativeEmailAddress } }
				}
			};

			using (Stream file = new TelerikExportResultFileGenerator().GenerateCsvFile(exportResult))
			{
				// Trailing commas are trimmed so the comparisons ignore empty trailing fields.
				string[] lines = CsvLines(file).Select(line => line.TrimEnd(',')).ToArray();
				// Index 0 is not checked. Indexes 1 and 2 are the summary heading and the overall
				// result, and index 3 separates them from the overall error at index 4.
				Assert.Equal(new[] { R.ExportResultSummary, R.PartlySuccessful }, lines.Skip(1).Take(2));
				Assert.Equal(R.OverallErrorType_StaffInfoExecutionFailed, lines[4]);
				// The error columns are numbered from 1, one per error type; there are two here
				// because the failed staff member has two.
				Assert.Equal($"{R.ExportResultTableHeader_ID},{R.ExportResultTableHeader_Surname},{R.ExportResultTableHeader_Forename},1. {R.ExportResultTableHeader_ExportError},2. {R.ExportResultTableHeader_ExportError}", lines[6]);
				// Only the failed staff member appears in the error table, with its error types in
				// input order.
				Assert.Equal($"7,Doe,Jane,{R.StaffInfoErrorType_MailAddressNotDefined},{R.StaffInfoErrorType_MailCouldNotBeSent}", lines[7]);
				Assert.Equal(R.OverallInformationType_SomeInformations, lines[10]);
				// The successful staff member appears in the information table, listed with its
				// validity detail.
				Assert.Equal($"9,Roe,Rick,{R.StaffInfoInformationType_InformativeEmailAddress}", lines[12]);
			}
		}

		/// <summary>X2: an export result without error types still gives the report: summary only, no problems.</summary>
		[Fact]
		public void ExportResultWithoutErrorTypesIsWrittenAsCsv()
		{
			// ErrorTypes is null rather than empty, so the generator must cope with a missing
			// list; the test requires only the summary lines.
			var exportResult = new ExportResultDto { Overall = OverallResultType.Successful, ErrorTypes = null, StaffInfo = new StaffInfoResultDto[0] };

			using (Stream file = new TelerikExportResultFileGenerator().GenerateCsvFile(exportResult))
			{
				string[] lines = CsvLines(file).Select(line => line.TrimEnd(',')).ToArray();
				Assert.Equal(new[] { R.ExportResultSummary, R.Successful }, lines.Skip(1).Take(2));
			}
		}
	}
}
