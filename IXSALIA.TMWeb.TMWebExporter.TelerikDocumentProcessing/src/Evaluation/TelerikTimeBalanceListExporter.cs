using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Column = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation;

/// <summary>
/// Writes the time balance lists as a single worksheet: per staff and month one row per day of the
/// month with the day columns of the staff info PDF, then a row with the month's results, under a
/// frozen header; one column per premium definition follows the time columns.
/// </summary>
public class TelerikTimeBalanceListExporter : BaseEvaluationExporter, ITimeBalanceListExporter
{
    /// <summary>
    /// Throws when settings is null. The workbook is disposed when this method returns, so
    /// GenerateExportFile must have written everything it needs into the returned stream by then.
    /// </summary>
    public Stream GenerateFile(TimeBalanceListExportParametersDto settings)
    {
        CheckUtils.EnsureNotNull(settings);
        using var workbook = GenerateConfiguredWorkbook();
        // One worksheet for all staff, because CSV holds only the first worksheet.
        var worksheet = workbook.Worksheets.Add();

        WriteContentToWorksheet(worksheet, settings);

        WorksheetUtils.AutoAdjustColumnWidth(worksheet, 60);

        return GenerateExportFile(workbook, settings);
    }

    private void WriteContentToWorksheet(Worksheet worksheet, TimeBalanceListExportParametersDto settings)
    {
        CheckUtils.EnsureNotNull(worksheet, settings);
        var tableWriter = new TableWriter<TimeBalanceListTuple>(worksheet, GenerateColumnDefinitions(settings))
        {
            HeaderRowSettings = new HeaderRowSettings
            {
                IsWrapped = true,
                Height = 40
            }
        };

        tableWriter.WriteHeader();

        // The lists come per staff and month; each is matched to its staff by StaffId.
        foreach (var timeBalanceList in settings.TimeBalanceLists)
        {
            var staff = settings.Staff.FirstOrDefault(x => x.Id == timeBalanceList.StaffId);
            foreach (var week in timeBalanceList.Month.Weeks)
            {
                // As in the PDF only the days of the month get a row. The week total goes on the
                // last of them, since it sums only these days.
                var days = week.Days.Where(day => day.IsRelevant).ToList();
                foreach (var day in days)
                {
                    tableWriter.WriteDataTuple(new TimeBalanceListTuple { Staff = staff, Month = timeBalanceList.Month, Day = day, Week = day == days.Last() ? week : null });
                }
            }

            tableWriter.WriteDataTuple(new TimeBalanceListTuple { Staff = staff, Month = timeBalanceList.Month });
        }

        // Staff number, name and date stay in view.
        tableWriter.UseFrozenPane(3);
    }

    /// <summary>
    /// Staff number and name, then the columns of the PDF's time balance list in its order, with
    /// its headers; time cells are day fractions shown as [h]:mm.
    /// </summary>
    private static IEnumerable<ColumnDefinition<TimeBalanceListTuple>> GenerateColumnDefinitions(TimeBalanceListExportParametersDto settings)
    {
        var columnDefinitions = new List<ColumnDefinition<TimeBalanceListTuple>>
        {
            new()
            {
                Selector = dataTuple => Eq3CellValueFactory.CreateIntegerCellValue(dataTuple.Staff.Number),
                Header = Properties.Resources.TimeAccountList_StaffNumber,
                Format = ColumnDefinitionUtils.IntCellFormat
            },
            new()
            {
                Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.Staff.Surname + ", " + dataTuple.Staff.Forename),
                Header = Properties.Resources.TimeAccountList_StaffName
            },
            // The month's row is labelled with the sum label, the month and the year.
            CreateColumnDefinition(Column.ColumnType.Date, dataTuple => dataTuple.Day != null
                ? Eq3CellValueFactory.CreateDateCellValue(dataTuple.Day.Date)
                : Eq3CellValueFactory.CreateTextCellValue($"{Properties.Resources.SumLabelForSumRow} {TranslationUtils.ConvertMappingMonth(dataTuple.Month.YearMonth)} {dataTuple.Month.Year.Value}"),
                ColumnDefinitionUtils.DateCellFormat),
            CreateTextColumnDefinitionOfDay(Column.ColumnType.Weekday, day => TranslationUtils.Translate(day.Date.DateTime.DayOfWeek)),
            CreateTextColumnDefinitionOfDay(Column.ColumnType.DailyShiftScheduleInfo, day => day.DailyShiftScheduleInfo?.ShortName),
            // Mandatory overtime first, then the holidays, as in the PDF.
            CreateTextColumnDefinitionOfDay(Column.ColumnType.MandatoryOvertimeAndHoliday, day => string.Join(", ",
                new[] { day.MandatoryOvertime > TimeSpan.Zero ? Properties.Resources.MandatoryOvertimeDayAbbreviation : null }
                    .Concat(day.HolidayAppraisals.Select(TranslationUtils.TranslateHolidayAppraisal))
                    .Where(abbreviation => !string.IsNullOrEmpty(abbreviation)))),
            CreateTextColumnDefinitionOfDay(Column.ColumnType.AbsenceAbbreviation, day => string.Join(", ", day.EvaluatedAbsences.Select(evaluatedAbsence => evaluatedAbsence.AbsenceCauseAbbreviation))),
            // All pairs of the day in one cell; a missing side stays empty, e.g. "08:00 - ".
            CreateTextColumnDefinitionOfDay(Column.ColumnType.BookedPair, day => string.Join(", ", day.TimeBookingPairs.Select(timeBookingPair =>
                $"{FormatBooking(timeBookingPair.First)} - {FormatBooking(timeBookingPair.Second)}"))),
            CreateTimeSpanColumnDefinition(Column.ColumnType.TotalBookedWorkingTimes, dataTuple => dataTuple.TimeSpans.TotalBookedWorkingTimes),
            CreateTimeSpanColumnDefinition(Column.ColumnType.TotalBookedWorkingTimesDeduction, dataTuple => dataTuple.TimeSpans.TotalBookedWorkingTimesDeduction),
            CreateTimeSpanColumnDefinition(Column.ColumnType.TotalTimeOfDay, dataTuple => dataTuple.TimeSpans.TotalTime),
            CreateTimeSpanColumnDefinition(Column.ColumnType.TotalTimeOfWeek, dataTuple => dataTuple.Week?.TotalTime),
            CreateTimeSpanColumnDefinition(Column.ColumnType.AllocatedTime, dataTuple => dataTuple.TimeSpans.AllocatedTime),
            CreateTimeSpanColumnDefinition(Column.ColumnType.BookedBreaks, dataTuple => dataTuple.TimeSpans.BookedBreaks),
            CreateTimeSpanColumnDefinition(Column.ColumnType.BreakCorrection, dataTuple => dataTuple.TimeSpans.BreakCorrection),
            CreateTimeSpanColumnDefinition(Column.ColumnType.Break, dataTuple => dataTuple.TimeSpans.TotalBreaksTime),
            CreateTimeSpanColumnDefinition(Column.ColumnType.WorkingTimesCorrection, dataTuple => dataTuple.TimeSpans.WorkingTimesCorrection),
            CreateTimeSpanColumnDefinition(Column.ColumnType.AbsenceTime, dataTuple => dataTuple.TimeSpans.AbsenceTime),
            CreateTimeSpanColumnDefinition(Column.ColumnType.BalanceChangeWithoutTimeAccountCorrection, dataTuple => dataTuple.TimeSpans.BalanceChangeWithoutTimeAccountCorrection),
            CreateTimeSpanColumnDefinition(Column.ColumnType.TimeAccountCorrection, dataTuple => dataTuple.TimeSpans.TimeAccountCorrection),
            // The balance after the day; the month's row leaves it empty, as the PDF does.
            CreateTimeSpanColumnDefinition(Column.ColumnType.Balance, dataTuple => dataTuple.Day?.Balance),
            CreateTimeSpanColumnDefinition(Column.ColumnType.OfficialAbsenceTime, dataTuple => dataTuple.TimeSpans.OfficialAbsenceTime),
            CreateTimeSpanColumnDefinition(Column.ColumnType.MandatoryOvertime, dataTuple => dataTuple.TimeSpans.MandatoryOvertime)
        };

        // A premium definition without an evaluation for the day or month gives an empty cell.
        columnDefinitions.AddRange(settings.PremiumDefinitions.Select(premiumDefinition => new ColumnDefinition<TimeBalanceListTuple>
        {
            Selector = dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValue(dataTuple.PremiumEvaluation?.DefinitionEvaluations
                .FirstOrDefault(definitionEvaluation => definitionEvaluation.PremiumDefinitionId == premiumDefinition.Id)?.Premium),
            Header = premiumDefinition.Name,
            Format = ColumnDefinitionUtils.TimeSpanCellFormat
        }));

        return columnDefinitions;
    }

    private static ColumnDefinition<TimeBalanceListTuple> CreateColumnDefinition(Column.ColumnType columnType, Func<TimeBalanceListTuple, ICellValue> selector, CellValueFormat format = null)
    {
        return new ColumnDefinition<TimeBalanceListTuple>
        {
            Selector = selector,
            Header = TranslationUtils.TranslateTimeBalanceListColumnType(columnType),
            Format = format
        };
    }

    /// <summary>
    /// The month's row leaves these cells empty.
    /// </summary>
    private static ColumnDefinition<TimeBalanceListTuple> CreateTextColumnDefinitionOfDay(Column.ColumnType columnType, Func<DayOfTimeBalanceListDto, string> textSelector)
    {
        return CreateColumnDefinition(columnType, dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.Day != null ? textSelector(dataTuple.Day) : null));
    }

    private static ColumnDefinition<TimeBalanceListTuple> CreateTimeSpanColumnDefinition(Column.ColumnType columnType, Func<TimeBalanceListTuple, TimeSpan?> timeSpanSelector)
    {
        return CreateColumnDefinition(columnType, dataTuple => Eq3CellValueFactory.CreateTimeSpanCellValue(timeSpanSelector(dataTuple)), ColumnDefinitionUtils.TimeSpanCellFormat);
    }

    private static string FormatBooking(TimeBookingOfTimeBalanceListDto timeBooking)
    {
        return timeBooking == null ? string.Empty : FormatUtils.FormatDateTimeOffsetToHourMinuteString(timeBooking.CalculationTimestamp);
    }

    /// <summary>
    /// One row: a day of the month, or with Day null the month's results.
    /// </summary>
    private class TimeBalanceListTuple
    {
        public StaffInformationDto Staff { get; set; }

        public MonthOfTimeBalanceListDto Month { get; set; }

        public DayOfTimeBalanceListDto Day { get; set; }

        /// <summary>
        /// Set on the last day of the month in a week only.
        /// </summary>
        public WeekOfTimeBalanceListDto Week { get; set; }

        public IGenericTimeSpansContainer TimeSpans => Day != null ? Day : Month;

        public PremiumEvaluationOfTimeBalanceListDto PremiumEvaluation => Day != null ? Day.PremiumEvaluation : Month.PremiumEvaluation;
    }
}
