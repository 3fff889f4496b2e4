/*
 * Builds a credited-time overview spreadsheet and returns it as a stream. The settings are
 * validated first, then a workbook with one worksheet is created and filled, and the base class
 * turns it into the export file. The worksheet gets a wrapped header row, one data row per
 * evaluation entry in input order, and a sum row. Columns come from GenerateColumnDefinitions:
 * nineteen fixed staff and time columns, then one column per premium definition, then one per
 * custom staff master data definition, then a validity column last. Each column selector reads a
 * private tuple that pairs an evaluation entry with its staff record, and captures the settings to
 * read the time-span rendering type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.CreditedWorkingTimes;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation
{
	using Resources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;
	/// <summary>
	/// Fills a workbook from CreditedTimeOverviewExportParametersDto and returns it through the
	/// base class's workbook and file helpers.
	/// </summary>
	public class TelerikCreditedTimeOverviewExporter : BaseEvaluationExporter, ICreditedTimeOverviewExporter
	{
		#region public members

		public TelerikCreditedTimeOverviewExporter()
		{
		}

		/// <summary>
		/// Throws ArgumentException before any workbook exists if the evaluation data, period
		/// selection, staff or premium definitions are missing. Otherwise the returned stream holds
		/// the finished export.
		/// </summary>
		public Stream GenerateFile(CreditedTimeOverviewExportParametersDto settings)
		{
			CheckSettings(settings);

			// The using block disposes the workbook when the method returns, so the export stream
			// is built while the workbook is still open.
			using (Workbook workbook = GenerateConfiguredWorkbook())
			{
				Worksheet worksheet = workbook.Worksheets.Add();

				// Runs on the empty sheet before any content is written. The table writer sets its
				// own auto column width after the rows are written.
				worksheet.AutoAdjustColumnWidth(120);

				WriteContentToWorksheet(worksheet, settings);

				// Returns from inside the using block, so GenerateExportFile runs to completion
				// before the workbook is disposed.
				return GenerateExportFile(workbook, settings);
			}
		}

		#endregion

		#region private members

		/// <summary>
		/// Writes in a fixed order: header, one row per evaluation entry, sum row, frozen pane,
		/// column widths. Rows after the header depend on the header having been written first. The
		/// settings are checked again here, so this method also rejects incomplete settings when
		/// called on its own.
		/// </summary>
		private void WriteContentToWorksheet(Worksheet worksheet, CreditedTimeOverviewExportParametersDto settings)
		{
			CheckUtils.EnsureNotNull(worksheet, settings);
			CheckSettings(settings);

			// Built once per export. The order of this sequence is the left-to-right column order
			// for the header, data rows and sum row.
			IEnumerable<ColumnDefinition<CreditedTimeOverviewTuple>> columnDefinitions = GenerateColumnDefinitions(settings);

			// Header text wraps inside a row of fixed height 60 instead of widening the columns.
			TableWriter<CreditedTimeOverviewTuple> tableWriter = new(worksheet, columnDefinitions)
			{
				HeaderRowSettings = new HeaderRowSettings()
				{
					IsWrapped = true,
					Height = 60
				}
			};

			tableWriter.WriteHeader();

			// Produces one row per entry in EvaluationData order. No sorting or de-duplication is
			// applied, so an empty list gives only the header and sum row.
			foreach (CreditedTimeOverviewForStaffDto creditedTimeOverviewForStaff in settings.EvaluationData)
			{
				// Linear search over Staff for every entry. If two staff records share an Id, the
				// first one is used.
				var staff = settings.Staff.FirstOrDefault(x => x.Id == creditedTimeOverviewForStaff.StaffId);

				var dataTuple = new CreditedTimeOverviewTuple()
				{
					CreditedTimeOverview = creditedTimeOverviewForStaff,
					Staff = staff
				};

				// Each column selector is applied to this tuple to produce the row's cells.
				tableWriter.WriteDataTuple(dataTuple);
			}

			// Only columns marked IsSummable in GenerateColumnDefinitions are flagged for summing.
			// Carry-over working time and the text and bool columns are not.
			tableWriter.WriteSumRow(ColumnType.CreditedTimesOverview_StaffName);

			tableWriter.UseFrozenPane(2);
			tableWriter.SetAutoColumnWidth(40);
		}

		/// <summary>
		/// Gives every column selector one object to read, so a selector can use both the
		/// evaluation values and the matched staff data.
		/// </summary>
		private class CreditedTimeOverviewTuple
		{
			public CreditedTimeOverviewForStaffDto CreditedTimeOverview { get; set; }
			/// <summary>
			/// Holds the first staff record whose Id matches the entry's StaffId, or null when none
			/// matches.
			/// </summary>
			public IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff.ExtendedStaffInformationDto Staff { get; set; }
		}

		/// <summary>
		/// Requires the four collections used without null checks later on.
		/// CustomStaffMasterDataDefinitions is left optional because GenerateColumnDefinitions
		/// checks it for null itself.
		/// </summary>
		private static void CheckSettings(CreditedTimeOverviewExportParametersDto settings)
		{
			CheckUtils.EnsureNotNull(settings);

			if (settings.EvaluationData == null)
			{
				throw new ArgumentException("evaluation data of export settings must be set");
			}

			if (settings.PeriodSelection == null)
			{
				throw new ArgumentException("period selection of export settings must be set");
			}

			if (settings.Staff == null)
			{
				throw new ArgumentException("staff of export settings must be set");
			}

			if (settings.PremiumDefinitions == null)
			{
				throw new ArgumentException("premium definitions of export settings must be set");
			}
		}

		/// <summary>
		/// Returns a list in display order. For example, with 2 premium definitions and 1 custom
		/// master data definition it holds 19 fixed, 2 premium, 1 custom and 1 validity column, 23
		/// in all. Every selector captures settings, so cells use the TimeSpanRenderingType current
		/// when each row is written.
		/// </summary>
		private IEnumerable<ColumnDefinition<CreditedTimeOverviewTuple>> GenerateColumnDefinitions(CreditedTimeOverviewExportParametersDto settings)
		{
			CheckUtils.EnsureNotNull(settings);

			IList<ColumnDefinition<CreditedTimeOverviewTuple>> result = new List<ColumnDefinition<CreditedTimeOverviewTuple>>()
			{
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					// Every time-span column below passes the same TimeSpanRenderingType to both
					// the cell value and the column format, so the stored values and their display
					// format agree.
					ColumnType = ColumnType.CreditedTimesOverview_StaffNumber,
					Selector = dataTuple => Eq3CellValueFactory.CreateIntegerCellValue(dataTuple.Staff.Number),
					Header = Resources.CreditedTimesOverviewHeader_StaffNumber,
					Format = ColumnDefinitionUtils.IntCellFormat
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_StaffName,
					Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.Staff.Surname + ", " + dataTuple.Staff.Forename),
					Header = Resources.CreditedTimesOverviewHeader_StaffName
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalBookedWorkingTimes,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalBookedWorkingTimes, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalBookedWorkingTimes,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalBookedBreaksTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalBookedBreaksTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalBookedBreaksTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalBreaksTimeCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalBreaksTimeCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalBreaksTimeCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalBreaksTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalBreaksTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalBreaksTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalAbsenceTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalAbsenceTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalAbsenceTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalTimeWithAbsenceTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalTimeWithAbsenceTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalTimeWithAbsenceTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalAllocatedTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalAllocatedTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalAllocatedTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_CarryOverWorkingTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.CarryOverWorkingTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_CarryOverWorkingTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = false
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalVariableTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalVariableTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalVariableTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalFixedTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalFixedTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalFixedTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalHolidayTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalHolidayTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalHolidayTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalPremiumTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalPremiumTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalPremiumTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalAutoVariableTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalAutoVariableTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalAutoVariableTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalAutoFixedTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalAutoFixedTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalAutoFixedTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalAutoIncludedOvertimeTimeAccountCorrection,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalAutoIncludedOvertimeTimeAccountCorrection, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalAutoIncludedOvertimeTimeAccountCorrection,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				},
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalOfficialAbsenceTime,
					Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.CreditedTimeOverview.TotalOfficialAbsenceTime, settings.TimeSpanRenderingType),
					Header = Resources.CreditedTimesOverviewHeader_TotalOfficialAbsenceTime,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				}
			};

			// premium column definitions
			foreach (var premiumDefinition in settings.PremiumDefinitions)
			{
				// Every premium column shares one ColumnType, and SubKey holds the definition Id
				// to tell them apart. Each loop pass gets its own premiumDefinition variable, so
				// each selector looks up its own Id.
				var premiumColumnDefinition = new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					ColumnType = ColumnType.CreditedTimesOverview_TotalPremiumOfPremiumDefinition,
					SubKey = premiumDefinition.Id,
					Selector = dataTuple =>
					{
						// Stays null when the entry has no total for this premium definition, so
						// the cell gets a null time span rather than zero.
						TimeSpan? value = null;
						// Keyed by premium definition Id. Entries whose Id matches no definition
						// in PremiumDefinitions get no column.
						if (dataTuple.CreditedTimeOverview.TotalPremiumOfPremiumDefinitions.TryGetValue(premiumDefinition.Id, out var tmp))
						{
							value = tmp;
						}

						return Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(value, settings.TimeSpanRenderingType);
					},
					Header = premiumDefinition.Name,
					Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
					IsSummable = true
				};

				// Premium columns keep the order of PremiumDefinitions and always follow the fixed
				// columns.
				result.Add(premiumColumnDefinition);
			}

			// custom staff master data definitions
			if (settings.CustomStaffMasterDataDefinitions != null)
			{
				// Adds one text column per definition. The cell shows the first staff value whose
				// DefinitionId matches, and the null-conditional gives a null value when none
				// matches.
				foreach (var customStaffMasterDataDefinition in settings.CustomStaffMasterDataDefinitions)
				{
					var columnDefinition = new ColumnDefinition<CreditedTimeOverviewTuple>()
					{
						ColumnType = ColumnType.CreditedTimesOverview_CustomStaffMasterDataDefinition,
						SubKey = customStaffMasterDataDefinition.Id,
						Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.Staff.CustomStaffMasterDataValues.FirstOrDefault(x => x.DefinitionId == customStaffMasterDataDefinition.Id)?.Value),
						Header = customStaffMasterDataDefinition.Name,
					};
					// Custom columns follow the premium columns and share one ColumnType, told
					// apart by SubKey as with premiums.
					result.Add(columnDefinition);
				}
			}

			// append is valid column definition
			IListUtils.AddRange(result, new[]
			{
				new ColumnDefinition<CreditedTimeOverviewTuple>()
				{
					// Added after all dynamic columns, so the validity flag is always the last
					// column, whatever the number of premium and custom definitions.
					ColumnType = ColumnType.CreditedTimesOverview_IsValid,
					Selector = dataTuple => Eq3CellValueFactory.CreateBoolCellValue(dataTuple.CreditedTimeOverview.IsValid),
					Header = Resources.CreditedTimesOverviewHeader_IsValid
				}
			});


			// Returned as the list itself; the table writer enumerates it in this order for every
			// row it writes.
			return result;
		}

		#endregion
	}
}
