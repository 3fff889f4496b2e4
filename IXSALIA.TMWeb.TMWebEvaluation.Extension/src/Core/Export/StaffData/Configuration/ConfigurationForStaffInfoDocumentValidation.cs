/*
 * Validates a staff info document configuration and throws
 * InvalidConfigurationForStaffInfoDocumentException on the first rule it breaks. Check runs the
 * steps in a fixed order: both font sizes, then the per-booking information flags, then the
 * working day evaluation result columns. How many result columns are allowed depends on the page
 * layout, so Check first asks the given staff data exporter how many columns fit for the chosen
 * font, orientation and per-booking information, and then compares the configured columns with
 * that number.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration
{
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
    using IXSALIA.TMWeb.TMWebExporter.Interfaces.StaffData;
    using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
    using DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto = IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList.DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto;
    using IXSALIA.TMWeb.TMWebModel.StaffDataExport;
    using IXSALIA.TMWeb.TMWebException.StaffDataExport;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal static class ConfigurationForStaffInfoDocumentValidation
    {
        public static void Check(ConfigurationForStaffInfoDocumentDto configuration, IStaffDataExporter staffDataExporter)
        {
            CheckUtils.EnsureNotNull(configuration, staffDataExporter);

            CheckAllowedFontSize(configuration.FontSizeOfTimeBalanceList);
            CheckAllowedFontSize(configuration.FontSizeOutsideOfTimeBalanceList);

            CheckInformationsPerBookedWorkingTime(configuration.PerBookedWorkingTime);

            int amountOfPossibleWorkingDayEvaluationResults =
                GetAmountOfPossibleWorkingDayEvaluationResults(configuration, staffDataExporter);
            CheckWorkingDayEvaluationResultColumns(configuration.WorkingDayEvaluationResultColumns, amountOfPossibleWorkingDayEvaluationResults);
        }

        private static void CheckAllowedFontSize(double fontSize)
        {
            // Doubling turns half points into whole numbers, so the remainder is near zero only
            // for multiples of 0.5. For example, 10.5 gives 21 % 1 = 0 and is accepted, while
            // 10.25 gives 20.5 % 1 = 0.5 and is rejected.
            bool isMultipleOfHalfPoint = (fontSize * 2d) % 1d < 0.001;

            // Both bounds are inclusive, so 6 and 14 pass.
            if (fontSize < 6 || fontSize > 14 || !isMultipleOfHalfPoint)
            {
                throw new InvalidConfigurationForStaffInfoDocumentException($"font size {fontSize} is invalid");
            }
        }

        private static void CheckInformationsPerBookedWorkingTime(InformationPerBookedWorkingTimeDto perBookedWorkingTime)
        {
            // A missing per-booking section is allowed and skips the check.
            if (perBookedWorkingTime == null)
            {
                return;
            }

            // A section that is present must enable at least one of the three values.
            if (!perBookedWorkingTime.AdjustedBookedWorkingTime &&
                !perBookedWorkingTime.BookedWorkingTime &&
                !perBookedWorkingTime.RawDuration)
            {
                throw new InvalidConfigurationForStaffInfoDocumentException("at least one information per booking must be enabled");
            }
        }

        private static int GetAmountOfPossibleWorkingDayEvaluationResults(
            ConfigurationForStaffInfoDocumentDto configuration, IStaffDataExporter staffDataExporter)
        {
            CheckUtils.EnsureNotNull(configuration, staffDataExporter);

            // Only the time balance list font, the page orientation and the per-booking
            // information go to the exporter. A null per-booking section stays null instead of
            // being converted.
            var settings = new DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto
            {
                FontSize = configuration.FontSizeOfTimeBalanceList,
                Orientation = ExportDtoConversionUtils.ToOrientationType(configuration.OrientationOfPagesWithTimeBalanceList),
                PerBookedWorkingTime = configuration.PerBookedWorkingTime != null
                    ? ExportDtoConversionUtils.ToInformationPerBookedWorkingTimeDto(configuration.PerBookedWorkingTime)
                    : null
            };

            return staffDataExporter.GetAmountOfPossibleWorkingDayEvaluationResults(settings);
        }

        private static void CheckWorkingDayEvaluationResultColumns(
            IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto> workingDayEvaluationResultColumns, int amountOfPossibleWorkingDayEvaluationResults)
        {
            CheckUtils.EnsureNotNull(workingDayEvaluationResultColumns);

            // Numeric values outside WorkingDayEvaluationResultColumnType are rejected.
            if (!workingDayEvaluationResultColumns.All(column => EnumUtils.IsDefined<WorkingDayEvaluationResultColumnType>(column.Type)))
            {
                throw new InvalidConfigurationForStaffInfoDocumentException("any defined column type is invalid");
            }

            // Indices must be unique. With indices 0, 1, 1 the distinct count is 2, the count is
            // 3, and the configuration is rejected.
            if (workingDayEvaluationResultColumns.Select(column => column.Index).Distinct().Count() != workingDayEvaluationResultColumns.Count())
            {
                throw new InvalidConfigurationForStaffInfoDocumentException("any indices of working day evaluation result columns are identical");
            }

            // Two columns clash when both type and sub key match, even at different indices. The
            // same type with different sub keys is allowed, and the exception names the first
            // clashing column.
            IEnumerable<WorkingDayEvaluationResultColumnWithIndexDto> duplicateColumns = workingDayEvaluationResultColumns
                .Where(column => workingDayEvaluationResultColumns.Count(x => x.Type == column.Type && x.SubKey == column.SubKey) > 1)
                .ToList();
            if (duplicateColumns.Any())
            {
                WorkingDayEvaluationResultColumnWithIndexDto duplicateColumn = duplicateColumns.First();
                throw new InvalidConfigurationForStaffInfoDocumentException(
                    $"working day evaluation result columns contain duplicate entry (type: {duplicateColumn.Type}, sub key: {duplicateColumn.SubKey})");
            }

            int amountWorkingDayEvaluationResultColumns = workingDayEvaluationResultColumns.Count();
            // For example, 8 columns against 7 possible are rejected, while 7 pass.
            if (amountWorkingDayEvaluationResultColumns > amountOfPossibleWorkingDayEvaluationResults)
            {
                throw new InvalidConfigurationForStaffInfoDocumentException(
                    $"there are more columns for working day evaluation results as possbile " +
                    $"(actual: {amountWorkingDayEvaluationResultColumns}, possible: {amountOfPossibleWorkingDayEvaluationResults})");
            }
        }
    }
}
