/*
 * Renders the monthly time balance list of a staff info PDF as a bold title line followed by one
 * table, whose columns come from the export configuration. Integrate writes the header first and
 * then builds the table in a fixed order: a title row of rotated column labels, then rows for each
 * relevant day, then a month totals row. A day gets one row per time booking pair, or a single row
 * when it has none. Cells are reached through TableCellsOfColumnDefinitions lookups, so a value is
 * written only when its column is configured. Borders are adjusted after rows are filled, so that
 * the pair rows of a day read as one group and the totals row is set off by a black line.
 */
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column;
using IXSALIA.TMWeb.TMWebExporter.Model.Absence;
using IXSALIA.TMWeb.TMWebExporter.Model.Premium;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using Telerik.Documents.Core.Fonts;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList
{
	/// <summary>
	/// Besides the target document and the table font size, an instance keeps no state, and each
	/// Integrate call builds a fresh table.
	/// </summary>
	internal class TimeBalanceListIntegrator
	{
		#region Constructors

		/// <summary>
		/// Point size used only for the title line; all table text uses the configured fontSize
		/// instead.
		/// </summary>
		private const int headerFontSize = 25;
		/// <summary>
		/// Light gray for the thin inner cell borders, in contrast to the black outer border and
		/// the black separator lines.
		/// </summary>
		private static readonly RgbColor colorGray = new RgbColor(192, 192, 192);

		/// <summary>
		///     constructor
		/// </summary>
		///  <exception cref="ArgumentNullException">thrown when the document is null</exception>
		/// <param name="document"></param>
		/// <param name="configuration"></param>
		public TimeBalanceListIntegrator(ManagedRadFixedDocumentForStaffInfo document, StaffInfoExportConfigurationDto configuration)
		{
			CheckUtils.EnsureNotNull(document);

			this.document = document;
			// The value is copied here, so later changes to the configuration object do not affect
			// this instance.
			this.fontSize = configuration.FontSizeOfTimeBalanceList;
		}

		#endregion

		#region Members

		/// <summary>
		/// Receives the title block and then the table, in that order.
		/// </summary>
		private readonly ManagedRadFixedDocumentForStaffInfo document;
		/// <summary>
		/// Font size for all table text, the rotated header labels included.
		/// </summary>
		private readonly double fontSize;

		#endregion

		#region Methods

		/// <summary>
		/// The header is inserted before the table so that the title precedes it in the document
		/// flow; both read from the same TimeBalanceList.
		/// </summary>
		public void Integrate(StaffInfoExportSettingsDto staffInfoExportSettings)
		{
			CheckUtils.EnsureNotNull(staffInfoExportSettings);

			WriteHeader(staffInfoExportSettings.TimeBalanceList);
			WriteTable(staffInfoExportSettings.TimeBalanceList, staffInfoExportSettings.Configuration, staffInfoExportSettings.PremiumDefinitions);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The title is the resource label, then the month name from TranslationUtils, then the
		/// numeric year. A line break follows so that the table starts below the title.
		/// </summary>
		private void WriteHeader(TimeBalanceListDto timeBalanceListDto)
		{
			CheckUtils.EnsureNotNull(timeBalanceListDto);

			var titleBlock = new Block();
			titleBlock.TextProperties.FontSize = headerFontSize;
			var titleText = $"{Properties.Resources.TimeBalanceList} {TranslationUtils.ConvertMappingMonth(timeBalanceListDto.Month.YearMonth)} {timeBalanceListDto.Month.Year.Value}";
			titleBlock.InsertText(new FontFamily("Arial"), Telerik.Documents.Core.Fonts.FontStyles.Normal, FontWeights.Bold, titleText);

			document.InsertBlock(titleBlock);
			document.InsertLineBreak();
		}

		/// <summary>
		/// Builds the whole table in memory and inserts it into the document only at the end, after
		/// the totals row and its borders are done.
		/// </summary>
		private void WriteTable(TimeBalanceListDto timeBalanceListDto, StaffInfoExportConfigurationDto configuration, IEnumerable<BasicPremiumDefinitionDto> premiumDefinitions)
		{
			CheckUtils.EnsureNotNull(timeBalanceListDto, configuration, premiumDefinitions);

			var columnDefinitionManager = new ColumnDefinitionManager();
			var columnDefinitions = columnDefinitionManager.GenerateColumnDefinitions(configuration);

			// The outer border is black at 0.5 pt. Collapsed borders make the borders of
			// neighbouring cells overlap rather than double.
			var table = new Table
			{
				Borders = new TableBorders(new Border(0.5, RgbColors.Black)),
				BorderSpacing = 0,
				BorderCollapse = BorderCollapse.Collapse
			};
			// The default cell borders are given in left, top, right, bottom order: thin gray on
			// the left, right and bottom, and none on top, so each row draws only the line below
			// it.
			var borderStyleGraySolid = new Border(0.05, Telerik.Windows.Documents.Fixed.Model.Editing.BorderStyle.Single, colorGray);
			var borderStyleGrayNone = new Border(0.05, Telerik.Windows.Documents.Fixed.Model.Editing.BorderStyle.None, colorGray);
			table.DefaultCellProperties.Borders = new TableCellBorders(borderStyleGraySolid, borderStyleGrayNone, borderStyleGraySolid, borderStyleGraySolid);

			// Written before any data row, so the labels form the first row of the table.
			WriteTitleRow(table, columnDefinitions, premiumDefinitions);

			// Weeks are visited in their given order. Within each week the days are indexed so
			// that the last one can be detected.
			foreach (var week in timeBalanceListDto.Month?.Weeks ?? Enumerable.Empty<WeekOfTimeBalanceListDto>())
			{
				// Materialized so that the loop can use index access and Count.
				var days = week.Days.ToList();

				for (var dayIndex = 0; dayIndex < days.Count; dayIndex++)
				{
					var day = days[dayIndex];

					// Irrelevant days get no row at all.
					if (!day.IsRelevant)
					{
						continue;
					}

					// Computed against the unfiltered day list. If the final day of a week is not
					// relevant, no row of that week receives the week total.
					var isLastDayOfWeek = dayIndex + 1 == days.Count;
					IList<TableCellsOfColumnDefinitions> rowGroup = new List<TableCellsOfColumnDefinitions>();

					// Days with pairs get one row per pair. For example, three pairs give three
					// rows: rows one and two carry only pair data and lose their bottom border,
					// and row three also gets the day and week sums.
					if (day.TimeBookingPairs?.Any() == true)
					{
						var timeBookingPairsList = day.TimeBookingPairs.ToList();

						for (var pairIndex = 0; pairIndex < timeBookingPairsList.Count; pairIndex++)
						{
							// Gives per-column access to the cells of one row in this table, laid
							// out by the shared column definitions.
							var tableCellsOfColumnDefinitions = new TableCellsOfColumnDefinitions(table, columnDefinitions);
							rowGroup.Add(tableCellsOfColumnDefinitions);

							var timeBookingPair = timeBookingPairsList[pairIndex];
							WriteCellsForTimeBookingPair(tableCellsOfColumnDefinitions, timeBookingPair, day);

							if (pairIndex + 1 == timeBookingPairsList.Count)
							{
								// last time booking pair should have the overview info cells
								WriteCellsForDayAndWeekSums(tableCellsOfColumnDefinitions, day, week, isLastDayOfWeek);
							}
							else
							{
								// Dropping the bottom border joins this row visually with the next
								// pair row of the same day.
								FormatBordersOfTimeBookingPairRow(tableCellsOfColumnDefinitions);
							}
						}
					}
					else
					{
						// Without bookings there is no timestamp to read, so the date and weekday
						// come from the calendar day.
						var tableCellsOfColumnDefinitions = new TableCellsOfColumnDefinitions(table, columnDefinitions);
						rowGroup.Add(tableCellsOfColumnDefinitions);

						WriteCellForDateBasedOnCalendarDay(tableCellsOfColumnDefinitions, day);
						WriteCellsForDayAndWeekSums(tableCellsOfColumnDefinitions, day, week, isLastDayOfWeek);
					}

					FormatCellsForWorkingDay(rowGroup, columnDefinitions);
				}
			}

			// Month totals row. It gets the month's generic time spans and premiums, but no date,
			// balance or week total cells.
			var finalizer = new TableCellsOfColumnDefinitions(table, columnDefinitions);
			WriteCellsForGenericTimeSpans(finalizer, timeBalanceListDto.Month);
			WriteCellsForPremiumDefinitions(finalizer, timeBalanceListDto.Month.PremiumEvaluation);
			// Must run after the totals row is filled, because it chooses borders by whether each
			// cell of the last row is empty.
			FormatBorderOfLastRow(table);

			document.InsertTable(table, false);
		}

		/// <summary>
		/// Keeps left, top and right, and replaces the bottom border with none. It is applied to
		/// every pair row except the last one of a day.
		/// </summary>
		private static void FormatBordersOfTimeBookingPairRow(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions)
		{
			foreach (var cell in tableCellsOfColumnDefinitions.Row.Cells)
			{
				cell.Borders = new TableCellBorders(
					cell.Borders.Left,
					cell.Borders.Top,
					cell.Borders.Right,
					new Border(Telerik.Windows.Documents.Fixed.Model.Editing.BorderStyle.None)
				);
			}
		}

		/// <summary>
		/// Acts on whichever row is last when called, and Enumerable.Last throws on a table without
		/// rows. A cell counts as empty when all its blocks are empty Blocks, so a cell with no
		/// blocks at all also counts as empty. A block of any other type makes the cell non-empty,
		/// because the cast yields null.
		/// </summary>
		private static void FormatBorderOfLastRow(Table table)
		{
			foreach (var cell in table.Rows.Last().Cells)
			{
				if (cell.Blocks.All(b => (b as Block)?.IsEmpty == true))
				{
					// no contents, do not show left and right borders, but black top border
					cell.Borders = new TableCellBorders(
						new Border(Telerik.Windows.Documents.Fixed.Model.Editing.BorderStyle.None),
						new Border(0.5, RgbColors.Black),
						new Border(Telerik.Windows.Documents.Fixed.Model.Editing.BorderStyle.None),
						cell.Borders.Bottom
					);
				}
				else
				{
					// keep left, right and bottom border, but black top border to separate the sums row
					cell.Borders = new TableCellBorders(
						cell.Borders.Left,
						new Border(0.5, RgbColors.Black),
						cell.Borders.Right,
						cell.Borders.Bottom
					);
				}
			}
		}

		/// <summary>
		/// Each header cell gets 1 pt padding above and below, a black bottom border that separates
		/// the labels from the data, and a rotated label.
		/// </summary>
		private void WriteTitleRow(Table table, IEnumerable<ColumnDefinition> columnDefinitions, IEnumerable<BasicPremiumDefinitionDto> premiumDefinitions)
		{
			CheckUtils.EnsureNotNull(table, columnDefinitions, premiumDefinitions);

			var tableCellsOfColumnDefinitions = new TableCellsOfColumnDefinitions(table, columnDefinitions);

			foreach (var columnDefinition in columnDefinitions)
			{
				var text = TranslateColumnType(columnDefinition, premiumDefinitions);
				var tableCell = tableCellsOfColumnDefinitions[columnDefinition];
				tableCell.Padding = new Thickness(0, 1, 0, 1);
				tableCell.Borders = new TableCellBorders(
					tableCell.Borders.Left,
					tableCell.Borders.Top,
					tableCell.Borders.Right,
					new Border(0.5, RgbColors.Black)
				);
				var textBlock = GetFormattedHeaderTextBlock(text, columnDefinition);
				tableCell.Blocks.Add(textBlock);
			}
		}

		/// <summary>
		/// Premium columns are labelled with the ShortName of the premium whose Id equals the
		/// column's SubKey. A missing SubKey, or no premium with that Id, throws
		/// InvalidOperationException and stops the table. Every other column type is translated by
		/// its type.
		/// </summary>
		private static string TranslateColumnType(ColumnDefinition columnDefinition, IEnumerable<BasicPremiumDefinitionDto> premiumDefinitions)
		{
			CheckUtils.EnsureNotNull(columnDefinition, premiumDefinitions);

			if (columnDefinition.Type == ColumnType.PremiumDefinition)
			{
				if (!columnDefinition.SubKey.HasValue)
				{
					throw new InvalidOperationException("column definition for premium definition must have a set sub key");
				}

				var premiumDefinitionId = columnDefinition.SubKey.Value;
				var matchingPremiumDefinition = premiumDefinitions.FirstOrDefault(premiumDefinition => premiumDefinition.Id == premiumDefinitionId);
				if (matchingPremiumDefinition == null)
				{
					throw new InvalidOperationException($"cannot find premium definition with id {premiumDefinitionId}");
				}

				return matchingPremiumDefinition.ShortName;
			}

			return TranslationUtils.TranslateTimeBalanceListColumnType(columnDefinition.Type);
		}

		/// <summary>
		/// Shift and absence/holiday cells are written for every relevant day. Time spans, balance
		/// and premiums are written only when the day's ChronologicalState is Relevant. The week
		/// total is written only on the week's last day.
		/// </summary>
		private void WriteCellsForDayAndWeekSums(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, DayOfTimeBalanceListDto day, WeekOfTimeBalanceListDto week, bool isLastDayOfWeek)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, week, day);

			WriteCellForDailyShiftScheduleInfoColumns(tableCellsOfColumnDefinitions, day);
			WriteCellForAbsenceAbbreviationAndHolidayColumns(tableCellsOfColumnDefinitions, day);

			if (day.ChronologicalState == Model.Calculation.WorkingDay.WorkingDayChronologicalStateType.Relevant)
			{
				WriteCellsForGenericTimeSpans(tableCellsOfColumnDefinitions, day);
				WriteCellForBalance(tableCellsOfColumnDefinitions, day);
				WriteCellsForPremiumDefinitions(tableCellsOfColumnDefinitions, day.PremiumEvaluation);
			}

			if (isLastDayOfWeek)
			{
				WriteCellsForLastDayOfWeek(tableCellsOfColumnDefinitions, week);
			}
		}

		/// <summary>
		/// Used only for days without booking pairs; writes day.Date and its translated weekday.
		/// </summary>
		private void WriteCellForDateBasedOnCalendarDay(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, DayOfTimeBalanceListDto day)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, day);

			var date = day.Date;

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.Date, out var dateCell))
			{
				var shortDateString = FormatUtils.FormatDateToShortDateString(date);
				dateCell.Blocks.Add(GetFormattedTextBlock(shortDateString));
			}

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.Weekday, out var weekdayCell))
			{
				var weekday = TranslationUtils.Translate(date.DateTime.DayOfWeek);
				weekdayCell.Blocks.Add(GetFormattedTextBlock(weekday));
			}
		}

		/// <summary>
		/// Date and weekday come from the first booking's CalculationTimestamp, or from the
		/// second's when the first is null; with both null the property access throws. This runs
		/// for every pair row, so each row of a day repeats the date and weekday.
		/// </summary>
		private void WriteCellsForTimeBookingPair(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, TimeBookingPairOfTimeBalanceListDto timeBookingPair, DayOfTimeBalanceListDto day)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, timeBookingPair, day);

			var calculationTimestamp = (timeBookingPair.First ?? timeBookingPair.Second).CalculationTimestamp;

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.Date, out var dateCell))
			{
				var shortDateString = FormatUtils.FormatDateTimeOffsetToShortDateString(calculationTimestamp);
				dateCell.Blocks.Add(GetFormattedTextBlock(shortDateString));
			}

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.Weekday, out var weekdayCell))
			{
				var weekday = TranslationUtils.Translate(calculationTimestamp.DateTime.DayOfWeek);
				weekdayCell.Blocks.Add(GetFormattedTextBlock(weekday));
			}

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.BookedPair, out var bookedPairCell))
			{
				var textBlock = GetBlockForBookedTimePair(timeBookingPair);
				bookedPairCell.Blocks.Add(textBlock);
			}

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.AdjustedPair, out var adjustedPairCell))
			{
				// Falls back to the booked times when the pair has no adjusted working time.
				var (start, end) = GetTimeBookingPairAsAdjustedPairString(timeBookingPair);
				adjustedPairCell.Blocks.Add(GetFormattedTextBlock($"{start} - {end}"));
			}

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.RawDurationOfPair, out var rawDurationOfPairCell))
			{
				// Passes true, the same flag value that marks minute-precision shortening in
				// WriteCellsForGenericTimeSpans.
				var timeString = FormatUtils.FormatTimeSpanToHourMinuteString(timeBookingPair.RawDuration, true);
				rawDurationOfPairCell.Blocks.Add(GetFormattedTextBlock(timeString));
			}
		}

		/// <summary>
		/// Builds three runs, "first - second", for example "08:00 - 12:30". Each side is italic on
		/// its own when ShouldItalic holds for that booking. A missing booking leaves its side
		/// empty, for example "08:00 - ".
		/// </summary>
		private Block GetBlockForBookedTimePair(TimeBookingPairOfTimeBalanceListDto timeBookingPair, HorizontalAlignment alignment = HorizontalAlignment.Left)
		{
			CheckUtils.EnsureNotNull(timeBookingPair);

			var (first, second) = GetTimeBookingPairAsBookedPairStrings(timeBookingPair);

			var textBlock = new Block
			{
				SpacingBefore = 1.5,
				SpacingAfter = 1.5,
				RightIndent = 3,
				LeftIndent = 3,
				HorizontalAlignment = alignment
			};
			textBlock.TextProperties.FontSize = fontSize;

			textBlock.InsertText(new FontFamily("Arial"), ShouldItalic(timeBookingPair.First) ? Telerik.Documents.Core.Fonts.FontStyles.Italic : Telerik.Documents.Core.Fonts.FontStyles.Normal, FontWeights.Thin, first);
			textBlock.InsertText(new FontFamily("Arial"), Telerik.Documents.Core.Fonts.FontStyles.Normal, FontWeights.Thin, " - ");
			textBlock.InsertText(new FontFamily("Arial"), ShouldItalic(timeBookingPair.Second) ? Telerik.Documents.Core.Fonts.FontStyles.Italic : Telerik.Documents.Core.Fonts.FontStyles.Normal, FontWeights.Thin, second);

			return textBlock;
		}

		/// <summary>
		/// True when the booking was edited or was not created by the staff member. A null booking
		/// gives false, because the null-conditional yields null, which equals neither true nor
		/// false.
		/// </summary>
		private bool ShouldItalic(TimeBookingOfTimeBalanceListDto booking)
		{
			return booking?.IsEdited == true || booking?.IsStaffCreatorOfBooking == false;
		}

		/// <summary>
		/// Shared by day rows and the month totals row, since both the day and the Month are passed
		/// as IGenericTimeSpansContainer.
		/// </summary>
		private void WriteCellsForGenericTimeSpans(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, IGenericTimeSpansContainer timeSpansContainer)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, timeSpansContainer);

			// map ColumnType to either function of timeSpansContainer, e.g. ColumnType.TotalBookedWorkingTimes -> x => x.TotalBookedWorkingTimes
			// also map to a boolean whether the timespan should be shortened up to certain level
			// this way we can shorten gross values (e.g. TT:MM:SS to TT:MM) (if configured)
			var columnTypeToTimeSpanSelectorMappings = new List<(
				ColumnType columnType,
				Func<IGenericTimeSpansContainer, TimeSpan> timeSpanSelector,
				bool shortenToMinutePrecision
				)>
			{
				(ColumnType.TotalBookedWorkingTimes, x => x.TotalBookedWorkingTimes, false),
				(ColumnType.TotalBookedWorkingTimesDeduction, x => x.TotalBookedWorkingTimesDeduction, false),
				(ColumnType.TotalTimeOfDay, x => x.TotalTime, false),
				(ColumnType.AllocatedTime, x => x.AllocatedTime, false),
				(ColumnType.BookedBreaks, x => x.BookedBreaks, true),
				(ColumnType.BreakCorrection, x => x.BreakCorrection, true),
				(ColumnType.Break, x => x.TotalBreaksTime, true),
				(ColumnType.WorkingTimesCorrection, x => x.WorkingTimesCorrection, true),
				(ColumnType.AbsenceTime, x => x.AbsenceTime, true),
				(ColumnType.BalanceChangeWithoutTimeAccountCorrection, x => x.BalanceChangeWithoutTimeAccountCorrection, false),
				(ColumnType.TimeAccountCorrection, x => x.TimeAccountCorrection, true),
				(ColumnType.OfficialAbsenceTime, x => x.OfficialAbsenceTime, true),
				(ColumnType.MandatoryOvertime, x => x.MandatoryOvertime, true)
			};

			// The order of the mapping list has no effect on layout, because each value goes into
			// the cell of its own column type.
			foreach (var (columnType, timeSpanSelector, shortenToMinutePrecision) in columnTypeToTimeSpanSelectorMappings)
			{
				if (tableCellsOfColumnDefinitions.TryGetValue(columnType, out var totalBookedWorkingTimesCell))
				{
					var timeString = FormatUtils.FormatTimeSpanToHourMinuteString(timeSpanSelector(timeSpansContainer), shortenToMinutePrecision);
					totalBookedWorkingTimesCell.Blocks.Add(GetFormattedTextBlock(timeString, HorizontalAlignment.Center, fontSize));
				}
			}
		}

		private void WriteCellsForPremiumDefinitions(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, PremiumEvaluationOfTimeBalanceListDto premiumEvaluation)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, premiumEvaluation);

			// A null DefinitionEvaluations writes no premium cells.
			foreach (var definitionEvaluation in premiumEvaluation?.DefinitionEvaluations ?? Enumerable.Empty<PremiumDefinitionEvaluationDto>())
			{
				// Cells are matched by column type plus the evaluation's PremiumDefinitionId; an
				// evaluation without such a column is skipped.
				if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.PremiumDefinition, out var cell, definitionEvaluation.PremiumDefinitionId))
				{
					var timeString = FormatUtils.FormatTimeSpanToHourMinuteString(definitionEvaluation.Premium, true);
					cell.Blocks.Add(GetFormattedTextBlock(timeString, HorizontalAlignment.Center, fontSize));
				}
			}
		}

		private void WriteCellForBalance(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, DayOfTimeBalanceListDto day)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, day);

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.Balance, out var balanceCell))
			{
				// The balance is written with the same true flag as the shortened time span
				// columns.
				var timeString = FormatUtils.FormatTimeSpanToHourMinuteString(day.Balance, true);
				balanceCell.Blocks.Add(GetFormattedTextBlock(timeString, HorizontalAlignment.Center, fontSize));
			}
		}

		/// <summary>
		/// Writes week.TotalTime unshortened, into the row of the week's last day.
		/// </summary>
		private void WriteCellsForLastDayOfWeek(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, WeekOfTimeBalanceListDto week)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, week);

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.TotalTimeOfWeek, out var totalTimeOfWeekCell))
			{
				var timeString = FormatUtils.FormatTimeSpanToHourMinuteString(week.TotalTime, false);
				totalTimeOfWeekCell.Blocks.Add(GetFormattedTextBlock(timeString, HorizontalAlignment.Center, fontSize));
			}
		}

		private void WriteCellForDailyShiftScheduleInfoColumns(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, DayOfTimeBalanceListDto day)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, day);

			// A day without shift info still gets a block, holding empty text, so the cell is
			// never left without content.
			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.DailyShiftScheduleInfo, out var dailyShiftScheduleInfoCell))
			{
				var abbreviation = string.Empty;
				if (day.DailyShiftScheduleInfo != null)
				{
					abbreviation = day.DailyShiftScheduleInfo.ShortName;
				}

				dailyShiftScheduleInfoCell.Blocks.Add(GetFormattedTextBlock(abbreviation, HorizontalAlignment.Right, fontSize));
			}
		}

		private void WriteCellForAbsenceAbbreviationAndHolidayColumns(TableCellsOfColumnDefinitions tableCellsOfColumnDefinitions, DayOfTimeBalanceListDto day)
		{
			CheckUtils.EnsureNotNull(tableCellsOfColumnDefinitions, day);

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.AbsenceAbbreviation, out var absenceAbbreviationCell))
			{
				var abbreviation = GetEvaluatedAbsencesAsAbsenceAbbreviationColumnString(day.EvaluatedAbsences);
				absenceAbbreviationCell.Blocks.Add(GetFormattedTextBlock(abbreviation, HorizontalAlignment.Right, fontSize));
			}

			if (tableCellsOfColumnDefinitions.TryGetValue(ColumnType.MandatoryOvertimeAndHoliday, out var mandatoryOvertimeAndHolidayCell))
			{
				// Combines the overtime marker and holiday abbreviations into one right-aligned
				// cell.
				var formattedString = GetStringForHolidayAndMandatoryOvertimeColumn(day.HolidayAppraisals, day.MandatoryOvertime);
				mandatoryOvertimeAndHolidayCell.Blocks.Add(GetFormattedTextBlock(formattedString, HorizontalAlignment.Right, fontSize));
			}
		}

		private void FormatCellsForWorkingDay(IEnumerable<TableCellsOfColumnDefinitions> tableCells, IEnumerable<ColumnDefinition> columnDefinitions)
		{
			CheckUtils.EnsureNotNull(tableCells, columnDefinitions);
		}

		/// <summary>
		/// Each word of the label goes on its own line inside a block rotated to the right, which
		/// keeps narrow columns narrow. A line break follows every word, the last one included.
		/// </summary>
		private IBlockElement GetFormattedHeaderTextBlock(string text, ColumnDefinition columnDefinition)
		{
			CheckUtils.EnsureNotNull(text, columnDefinition);

			//Rotated table headers for narrow columns
			var textBlock = new Utils.RotatableBlock(Utils.RotatableBlock.RotationType.Right)
			{
				HorizontalAlignment = HorizontalAlignment.Left
			};

			foreach (var word in SplitText(text))
			{
				textBlock.TextProperties.FontSize = fontSize;
				textBlock.InsertText(new FontFamily("Arial"), Telerik.Documents.Core.Fonts.FontStyles.Normal, FontWeights.Thin, word);
				textBlock.InsertLineBreak();
			}

			return textBlock;
		}

		/// <summary>
		/// Text is split into lines on carriage return or line feed, dropping empty ones, and any
		/// line longer than 10 characters is split again at spaces. For example, "Total booked
		/// time" (17 characters) becomes "Total", "booked" and "time", while "Balance" stays whole.
		/// </summary>
		private static IList<string> SplitText(string text)
		{
			var maxLength = 10;

			var result = new List<string>();
			var linesOfText = text.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			foreach (var lineOfText in linesOfText)
			{
				if (lineOfText.Length <= maxLength)
				{
					// no need to spilt into words
					result.Add(lineOfText);
				}
				else
				{
					result.AddRange(lineOfText.Split(' '));
				}
			}

			return result;
		}

		/// <summary>
		/// Standard cell text: 1.5 pt spacing above and below, 3 pt indent on each side, Arial
		/// thin. It is static and takes the font size as an argument, so it needs no instance.
		/// </summary>
		internal static Block GetFormattedTextBlock(string text, HorizontalAlignment horizontalAlignment, double fontSize, bool isItalic = false)
		{
			CheckUtils.EnsureNotNull(text);

			var textBlock = new Block
			{
				SpacingBefore = 1.5,
				SpacingAfter = 1.5,
				RightIndent = 3,
				LeftIndent = 3
			};

			textBlock.TextProperties.FontSize = fontSize;
			textBlock.HorizontalAlignment = horizontalAlignment;
			textBlock.InsertText(new FontFamily("Arial"), isItalic ? Telerik.Documents.Core.Fonts.FontStyles.Italic : Telerik.Documents.Core.Fonts.FontStyles.Normal, FontWeights.Thin, text);
			return textBlock;
		}

		/// <summary>
		/// Instance shortcut: left-aligned at the configured table font size.
		/// </summary>
		private IBlockElement GetFormattedTextBlock(string text, bool isItalic = false)
		{
			return GetFormattedTextBlock(text, HorizontalAlignment.Left, fontSize, isItalic);
		}

		/// <summary>
		/// A null booking gives an empty string instead of throwing. Otherwise the result is the
		/// hour-minute form of the booking's CalculationTimestamp.
		/// </summary>
		private static (string first, string second) GetTimeBookingPairAsBookedPairStrings(TimeBookingPairOfTimeBalanceListDto timeBookingPair)
		{
			string GetBookingAsString(TimeBookingOfTimeBalanceListDto timeBooking)
			{
				if (timeBooking == null)
				{
					return string.Empty;
				}

				return FormatUtils.FormatDateTimeOffsetToHourMinuteString(timeBooking.CalculationTimestamp);
			}

			CheckUtils.EnsureNotNull(timeBookingPair);

			var first = GetBookingAsString(timeBookingPair.First);
			var second = GetBookingAsString(timeBookingPair.Second);

			return (first, second);
		}

		/// <summary>
		/// When an adjusted time exists, start and end come from WorkingTimeAfterAdjustments rather
		/// than from the bookings.
		/// </summary>
		private static (string start, string end) GetTimeBookingPairAsAdjustedPairString(TimeBookingPairOfTimeBalanceListDto timeBookingPair)
		{
			CheckUtils.EnsureNotNull(timeBookingPair);

			var adjustedTime = timeBookingPair.AdjustedBookedWorkingTime;
			if (adjustedTime != null)
			{
				var start = FormatUtils.FormatDateTimeOffsetToHourMinuteString(adjustedTime.WorkingTimeAfterAdjustments.StartInterval);
				var end = FormatUtils.FormatDateTimeOffsetToHourMinuteString(adjustedTime.WorkingTimeAfterAdjustments.EndInterval);

				return (start, end);
			}

			return GetTimeBookingPairAsBookedPairStrings(timeBookingPair);
		}

		/// <summary>
		/// Abbreviations are joined with ", " in input order, and no absences give an empty string.
		/// For example, an unappraised absence "Ab" and a paid absence "Cd" give "AB, cd".
		/// </summary>
		private string GetEvaluatedAbsencesAsAbsenceAbbreviationColumnString(IEnumerable<EvaluatedAbsenceOfTimeBalanceListDayDto> evaluatedAbsences)
		{
			CheckUtils.EnsureNotNull(evaluatedAbsences);

			return string.Join(", ", evaluatedAbsences.Select(FormatEvaluatedAbsence));

			string FormatEvaluatedAbsence(EvaluatedAbsenceOfTimeBalanceListDayDto evaluatedAbsence)
			{
				CheckUtils.EnsureNotNull(evaluatedAbsence);

				// Upper case marks a full-day absence, lower case a half-day one. Any other
				// evaluation throws, which stops the export.
				switch (evaluatedAbsence.DayEvaluation)
				{
					case AbsenceDayEvaluationResultType.NotYetAppraised:
						return evaluatedAbsence.AbsenceCauseAbbreviation.ToUpper();

					case AbsenceDayEvaluationResultType.PaidAbsence:
						return evaluatedAbsence.AbsenceCauseAbbreviation.ToLower();

					default:
						throw new NotImplementedException($"not implemented for {evaluatedAbsence.DayEvaluation}");
				}
			}
		}

		/// <summary>
		/// The overtime marker comes first and only when the day's mandatory overtime is above
		/// zero; null or empty entries are dropped. For example, 30 minutes of overtime plus one
		/// holiday translating to "H" give "&lt;overtime abbreviation&gt;, H", while zero overtime
		/// and no holidays give an empty string.
		/// </summary>
		private string GetStringForHolidayAndMandatoryOvertimeColumn(IEnumerable<Model.Holiday.HolidayAppraisalType> holidayAppraisals, TimeSpan totalMandatoryOvertimeForDay)
		{
			CheckUtils.EnsureNotNull(holidayAppraisals);

			var mandatoryOvertimeAbbreviation = totalMandatoryOvertimeForDay > TimeSpan.Zero ? Properties.Resources.MandatoryOvertimeDayAbbreviation : null;
			var holidayAbbreviations = holidayAppraisals.Select(TranslationUtils.TranslateHolidayAppraisal);
			var nonEmptyAbbreviations = mandatoryOvertimeAbbreviation.ToEnumerable().Concat(holidayAbbreviations).Where(abbreviation => !string.IsNullOrEmpty(abbreviation));

			return string.Join(", ", nonEmptyAbbreviations);
		}

		#endregion
	}
}
