/*
 * Builds the ordered, sized column list for the time balance list table from an export
 * configuration. The groups are appended in a fixed order: Date and Weekday, the configured
 * DailyShiftScheduleInfo columns, the always present holiday and absence columns, the
 * per-booked-pair columns, then all other configured evaluation result columns. After that, every
 * column gets a sequential Index by list position and a preferred width measured by
 * ColumnWidthUtils at the configured font size. Two public static helpers expose the base column
 * types and the per-booked-pair column types separately.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column
{
    public class ColumnDefinitionManager
    {
        /// <summary>
        /// WorkingDayEvaluationResultColumns must not be null. PerBookedWorkingTime may be null,
        /// which gives no pair columns. A non-positive FontSizeOfTimeBalanceList makes the width
        /// step throw ArgumentException. Example: configured columns Balance (Index 5),
        /// DailyShiftScheduleInfo (Index 2) and TotalTimeOfDay (Index 1), with only
        /// BookedWorkingTime set, give Date 0, Weekday 1, DailyShiftScheduleInfo 2,
        /// MandatoryOvertimeAndHoliday 3, AbsenceAbbreviation 4, BookedPair 5, TotalTimeOfDay 6,
        /// Balance 7.
        /// </summary>
        public IEnumerable<ColumnDefinition> GenerateColumnDefinitions(StaffInfoExportConfigurationDto configuration)
        {
            CheckUtils.EnsureNotNull(configuration);

            IEnumerable<ColumnDefinition> baseColumns = GetDayInfoColumns();
            IEnumerable<ColumnDefinition> optionalShownSpecialColumnsOfDayColumns = GetOptionalShownSpecialColumnsOfDayColumns(configuration.WorkingDayEvaluationResultColumns);
            IEnumerable<ColumnDefinition> alwaysShownSpecialColumnsOfDayColumns = GetAlwaysShownSpecialColumnsOfDayColumns();
            IEnumerable<ColumnDefinition> columnsForPerBookedWorkingTimeConfiguration = GetColumnsBasedOnPerBookedWorkingTimeConfiguration(configuration.PerBookedWorkingTime);
            IEnumerable<ColumnDefinition> columnsForWorkingDayEvaluationResultConfiguration = GetColumnsBasedOnWorkingDayEvaluationResultConfigurationWithoutDailyShiftScheduleInfo(configuration.WorkingDayEvaluationResultColumns);

            IList<ColumnDefinition> columnDefinitions = new List<ColumnDefinition>();
            columnDefinitions.AddRange(baseColumns);
            columnDefinitions.AddRange(optionalShownSpecialColumnsOfDayColumns);
            columnDefinitions.AddRange(alwaysShownSpecialColumnsOfDayColumns);
            columnDefinitions.AddRange(columnsForPerBookedWorkingTimeConfiguration);
            columnDefinitions.AddRange(columnsForWorkingDayEvaluationResultConfiguration);

            // The configured Index of an entry only sorts it within its own group. This step
            // overwrites every Index with its final position in the combined list, and later cell
            // creation relies on that position.
            SetIndexOfColumnDefinitionsBasedOnOrder(columnDefinitions);
            SetPreferredWidth(columnDefinitions, configuration.FontSizeOfTimeBalanceList);

            return columnDefinitions;
        }

        /// <summary>
        /// Maps each configuration column type to the ColumnType of the same name. Any value
        /// without a case throws NotImplementedException, so a new type needs a case here and a
        /// sample text in ColumnWidthUtils.
        /// </summary>
        private static ColumnType GetColumnTypeViaWorkingDayEvaluationResultColumnType(WorkingDayEvaluationResultColumnType workingDayEvaluationResultColumnType)
        {
            return workingDayEvaluationResultColumnType switch
            {
                WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo => ColumnType.DailyShiftScheduleInfo,
                WorkingDayEvaluationResultColumnType.TotalBookedWorkingTimes => ColumnType.TotalBookedWorkingTimes,
                WorkingDayEvaluationResultColumnType.TotalBookedWorkingTimesDeduction => ColumnType.TotalBookedWorkingTimesDeduction,
                WorkingDayEvaluationResultColumnType.TotalTimeOfDay => ColumnType.TotalTimeOfDay,
                WorkingDayEvaluationResultColumnType.TotalTimeOfWeek => ColumnType.TotalTimeOfWeek,
                WorkingDayEvaluationResultColumnType.AllocatedTime => ColumnType.AllocatedTime,
                WorkingDayEvaluationResultColumnType.BookedBreaks => ColumnType.BookedBreaks,
                WorkingDayEvaluationResultColumnType.BreakCorrection => ColumnType.BreakCorrection,
                WorkingDayEvaluationResultColumnType.Break => ColumnType.Break,
                WorkingDayEvaluationResultColumnType.WorkingTimesCorrection => ColumnType.WorkingTimesCorrection,
                WorkingDayEvaluationResultColumnType.AbsenceTime => ColumnType.AbsenceTime,
                WorkingDayEvaluationResultColumnType.BalanceChangeWithoutTimeAccountCorrection => ColumnType.BalanceChangeWithoutTimeAccountCorrection,
                WorkingDayEvaluationResultColumnType.TimeAccountCorrection => ColumnType.TimeAccountCorrection,
                WorkingDayEvaluationResultColumnType.Balance => ColumnType.Balance,
                WorkingDayEvaluationResultColumnType.OfficialAbsenceTime => ColumnType.OfficialAbsenceTime,
                WorkingDayEvaluationResultColumnType.MandatoryOvertime => ColumnType.MandatoryOvertime,
                WorkingDayEvaluationResultColumnType.PremiumDefinition => ColumnType.PremiumDefinition,
                _ => throw new System.NotImplementedException($"not implemented for {workingDayEvaluationResultColumnType}"),
            };
        }

        /// <summary>
        /// These are the same four types, in the same relative order, that
        /// GenerateColumnDefinitions places through its day info and always-shown helpers.
        /// </summary>
        public static IEnumerable<ColumnType> GetBaseColumnTypes()
        {
            return new ColumnType[] { ColumnType.Date, ColumnType.Weekday, ColumnType.MandatoryOvertimeAndHoliday, ColumnType.AbsenceAbbreviation };
        }

        /// <summary>
        /// Each flag that is set adds at most one column. The order is always BookedPair,
        /// AdjustedPair, RawDurationOfPair, whatever order the flags are set in.
        /// </summary>
        public static IEnumerable<ColumnType> GetColumnTypesBasedOnPerBookedWorkingTimeConfiguration(InformationPerBookedWorkingTimeDto configuration)
        {
            if (configuration == null)
            {
                return Enumerable.Empty<ColumnType>();
            }

            IList<ColumnType> columnTypes = new List<ColumnType>();
            if (configuration.BookedWorkingTime)
            {
                columnTypes.Add(ColumnType.BookedPair);
            }
            if (configuration.AdjustedBookedWorkingTime)
            {
                columnTypes.Add(ColumnType.AdjustedPair);
            }
            if (configuration.RawDuration)
            {
                columnTypes.Add(ColumnType.RawDurationOfPair);
            }

            return columnTypes;
        }

        private IEnumerable<ColumnDefinition> GetBaseColumns()
        {
            return GetBaseColumnTypes().Select(columnType => new ColumnDefinition(columnType)).ToList();
        }

        private IEnumerable<ColumnDefinition> GetDayInfoColumns()
        {
            return new ColumnType[] { ColumnType.Date, ColumnType.Weekday }.Select(columnType => new ColumnDefinition(columnType)).ToList();
        }

        private IEnumerable<ColumnDefinition> GetAlwaysShownSpecialColumnsOfDayColumns()
        {
            return new ColumnType[] { ColumnType.MandatoryOvertimeAndHoliday, ColumnType.AbsenceAbbreviation }.Select(columnType => new ColumnDefinition(columnType)).ToList();
        }

        /// <summary>
        /// Keeps only DailyShiftScheduleInfo entries, sorted by their configured Index. SubKey is
        /// carried over so that several such columns can be told apart later through TryGetValue.
        /// An empty input yields no columns.
        /// </summary>
        private IEnumerable<ColumnDefinition> GetOptionalShownSpecialColumnsOfDayColumns(IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto> workingDayEvaluationResultColumns)
        {
            CheckUtils.EnsureNotNull(workingDayEvaluationResultColumns);

            return workingDayEvaluationResultColumns
                .Where(workingDayEvaluationResultColumn => workingDayEvaluationResultColumn.Type == WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo)
                .OrderBy(workingDayEvaluationResultColumn => workingDayEvaluationResultColumn.Index)
                .Select(workingDayEvaluationResultColumn => new ColumnDefinition() { Type = GetColumnTypeViaWorkingDayEvaluationResultColumnType(workingDayEvaluationResultColumn.Type), SubKey = workingDayEvaluationResultColumn.SubKey })
                .ToList();
        }

        private IEnumerable<ColumnDefinition> GetColumnsBasedOnPerBookedWorkingTimeConfiguration(InformationPerBookedWorkingTimeDto configuration)
        {
            return GetColumnTypesBasedOnPerBookedWorkingTimeConfiguration(configuration).Select(columnType => new ColumnDefinition() { Type = columnType }).ToList();
        }

        /// <summary>
        /// This filter is the exact complement of the one for shift info, so each configured entry
        /// lands in exactly one group. OrderBy is stable, so entries with equal Index keep their
        /// input order, and duplicates stay as separate columns.
        /// </summary>
        private IEnumerable<ColumnDefinition> GetColumnsBasedOnWorkingDayEvaluationResultConfigurationWithoutDailyShiftScheduleInfo(IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto> workingDayEvaluationResultColumns)
        {
            CheckUtils.EnsureNotNull(workingDayEvaluationResultColumns);

            return workingDayEvaluationResultColumns
                .Where(workingDayEvaluationResultColumn => workingDayEvaluationResultColumn.Type != WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo)
                .OrderBy(workingDayEvaluationResultColumn => workingDayEvaluationResultColumn.Index)
                .Select(workingDayEvaluationResultColumn => new ColumnDefinition() { Type = GetColumnTypeViaWorkingDayEvaluationResultColumnType(workingDayEvaluationResultColumn.Type), SubKey = workingDayEvaluationResultColumn.SubKey })
                .ToList();
        }

        private void SetIndexOfColumnDefinitionsBasedOnOrder(IEnumerable<ColumnDefinition> columnDefinitions)
        {
            CheckUtils.EnsureNotNull(columnDefinitions);

            int index = 0;
            foreach (ColumnDefinition columnDefinition in columnDefinitions) // beware: order is important
            {
                columnDefinition.Index = index++;
            }
        }

        private void SetPreferredWidth(IEnumerable<ColumnDefinition> columnDefinitions, double fontSize)
        {
            CheckUtils.EnsureNotNull(columnDefinitions);

            foreach (ColumnDefinition columnDefinition in columnDefinitions)
            {
                // Every column is measured independently, so widths scale with the font size. For
                // example, all duration columns share the width of one sample text.
                columnDefinition.PreferredWidth = ColumnWidthUtils.GetWidthForColumnType(columnDefinition.Type, fontSize);
            }
        }
    }
}
