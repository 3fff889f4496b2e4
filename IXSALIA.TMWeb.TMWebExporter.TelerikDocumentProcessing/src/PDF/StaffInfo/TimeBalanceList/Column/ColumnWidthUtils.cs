/*
 * Computes a column's preferred width from text instead of from fixed numbers. Each column type is
 * mapped to a sample cell text, which is formatted as a centred text block at the given font size
 * and measured. Only the measured width is returned.
 */
using IXSALIA.Library.Utils.Common;
using System;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column
{
    public static class ColumnWidthUtils
    {
        public static double GetWidthForColumnType(ColumnType columnType, double fontSize)
        {
            // Pair columns use a from–to range sample, and every duration-like type shares the
            // single sample "-125:59", so those columns all get the same width. Any type without a
            // case throws NotImplementedException.
            string valuePatternForCell = columnType switch
            {
                ColumnType.Date => "24.12.20",
                ColumnType.Weekday => "Mo.",
                ColumnType.MandatoryOvertimeAndHoliday => "M, HF",
                ColumnType.AbsenceAbbreviation => "ab, kk",
                ColumnType.DailyShiftScheduleInfo => "WW",
                ColumnType.BookedPair or ColumnType.AdjustedPair => "16:00 - 18:45",
                ColumnType.RawDurationOfPair => "10:20",
                ColumnType.TotalBookedWorkingTimes or ColumnType.TotalBookedWorkingTimesDeduction or ColumnType.TotalTimeOfDay or ColumnType.TotalTimeOfWeek or ColumnType.AllocatedTime or ColumnType.BookedBreaks or ColumnType.BreakCorrection or ColumnType.Break or ColumnType.WorkingTimesCorrection or ColumnType.AbsenceTime or ColumnType.BalanceChangeWithoutTimeAccountCorrection or ColumnType.TimeAccountCorrection or ColumnType.Balance or ColumnType.OfficialAbsenceTime or ColumnType.MandatoryOvertime or ColumnType.PremiumDefinition => "-125:59",
                _ => throw new NotImplementedException($"not implemented for {columnType}"),
            };

            return CalculateForCellValuePattern(valuePatternForCell, fontSize);
        }

        private static double CalculateForCellValuePattern(string valuePattern, double fontSize)
        {
            CheckUtils.EnsureNotNull(valuePattern);
            // The size is validated before any text is formatted, so zero or negative sizes fail
            // with ArgumentException instead of producing a zero or meaningless width.
            if (fontSize <= 0)
            {
                throw new ArgumentException($"font size must be positive (value: {fontSize})");
            }

            TextBlock textBlock = TimeBalanceListIntegrator.GetFormattedTextBlock(valuePattern, HorizontalAlignment.Center, fontSize, false);

            return textBlock.Measure().Width;
        }
    }
}
