/*
 * Exports time account lists as a spreadsheet with a single worksheet. GenerateFile gets a
 * configured workbook from the base exporter and adds one sheet. WriteContentToWorksheet builds
 * the column definitions from the settings and writes a wrapped header, one row per time account
 * list and a closing sum row, then freezes the leading columns. The fixed columns come first:
 * staff data, balances and monthly sums. One text column per custom staff master data definition
 * follows them. Column widths are then adjusted, and the base exporter turns the workbook into the
 * returned stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation;

/// <summary>
/// The base exporter supplies the workbook setup and the final file conversion. This class only
/// decides which columns there are and which rows get written.
/// </summary>
public class TelerikTimeAccountListExporter : BaseEvaluationExporter, ITimeAccountListExporter
{
    /// <summary>
    /// Builds the export in a fixed order: workbook, sheet, content, column widths, output stream.
    /// The widths are adjusted after the content is written so the adjustment sees the written
    /// cells.
    /// </summary>
    public Stream GenerateFile(TimeAccountListExportParametersDto settings)
    {
        // Fails fast on missing settings, before any workbook is created.
        CheckUtils.EnsureNotNull(settings);
        // The workbook is disposed when the method returns, so GenerateExportFile must finish
        // reading it before then.
        using var workbook = GenerateConfiguredWorkbook();
        // Only this one worksheet is ever added, so the whole export lands on a single sheet.
        var worksheet = workbook.Worksheets.Add();

        WriteContentToWorksheet(worksheet, settings);

        //auto adjust column width here
        WorksheetUtils.AutoAdjustColumnWidth(worksheet, 60);

        // The settings are passed on as well, so the base exporter can use them when it produces
        // the file.
        return GenerateExportFile(workbook, settings);
    }

    /// <summary>
    /// Writes the header, the data rows and the sum row, and freezes the panes, in that order; the
    /// rows go below the header because it is written first.
    /// </summary>
    private void WriteContentToWorksheet(Worksheet worksheet, TimeAccountListExportParametersDto settings)
    {
        CheckUtils.EnsureNotNull(worksheet, settings);
        // The definitions capture settings, so every selector reads the same TimeSpanRenderingType
        // when the rows are written.
        var columnDefinitions = GenerateColumnDefinitions(settings);
        // The header row wraps its text and is 40 high, so long resource headers can span several
        // lines.
        var tableWriter = new TableWriter<TimeAccountListTuple>(worksheet, columnDefinitions)
        {
            HeaderRowSettings = new HeaderRowSettings
            {
                IsWrapped = true,
                Height = 40
            }
        };

        // The header has to be written before any data tuple.
        tableWriter.WriteHeader();

        // Each list becomes exactly one row, in input order. An empty TimeAccountLists still gives
        // a header and a sum row.
        foreach (var timeAccountListDto in settings.TimeAccountLists)
        {
            // Each DTO is wrapped in the private tuple type that the column selectors are typed
            // against.
            var dataTuple = new TimeAccountListTuple
            {
                TimeAccountList = timeAccountListDto,
            };
            // Every column selector runs once per row against this tuple.
            tableWriter.WriteDataTuple(dataTuple);
        }

        // The sum row is written after all data rows and is tied to the staff name column.
        tableWriter.WriteSumRow(ColumnType.TimeAccountList_StaffName);
        // As in the time balance list export, the leading columns stay in view; here the two are
        // staff number and name.
        tableWriter.UseFrozenPane(2);
    }

    /// <summary>
    /// Returns the columns in display order: the fixed staff, balance and sum columns, then any
    /// custom master data columns. Each time column takes its value and its Format from the same
    /// TimeSpanRenderingType, so the cell values and the cell format match.
    /// </summary>
    private IEnumerable<ColumnDefinition<TimeAccountListTuple>> GenerateColumnDefinitions(TimeAccountListExportParametersDto settings)
    {
        // Declared as IList so the custom columns can be appended below. The balance columns
        // (before, in and after the month) are not marked IsSummable; the columns read from Sums
        // are.
        IList<ColumnDefinition<TimeAccountListTuple>> columnDefinitions = new List<ColumnDefinition<TimeAccountListTuple>>
        {
            new()
            {
                // Staff must be set on every list, because the staff selectors dereference it
                // without a check. The name column concatenates "Surname, Forename"; a null
                // forename gives "Surname, ". Selectors that read Sums use ?., so a list without
                // Sums passes null to the cell factory instead of throwing.
                ColumnType = ColumnType.TimeAccountList_StaffNumber,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateIntegerCellValue(dataTuple.TimeAccountList.Staff.Number),
                Header = Properties.Resources.TimeAccountList_StaffNumber
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_StaffName,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTextCellValue(dataTuple.TimeAccountList.Staff.Surname + ", " +dataTuple.TimeAccountList.Staff.Forename),
                Header = Properties.Resources.TimeAccountList_StaffName
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_BalanceBeforeMonth,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.BalanceBeforeMonth, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_BalanceBeforeMonth,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_TotalTime,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.TotalTime, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_TotalTime,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_Absence,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.Absence, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_Absence,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_TotalTimeWithAbsence,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.TotalTimeWithAbsence, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_TotalTimeWithAbsence,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_AllocatedTime,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.AllocatedTime, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_AllocatedTime,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_BalanceInMonth,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.BalanceInMonth, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_BalanceInMonth,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType)
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_VariableTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.VariableTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_VariableTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_FixedTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.FixedTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_FixedTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_HolidayTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.HolidayTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_HolidayTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_PremiumTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.PremiumTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_PremiumTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_AutoVariableTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.AutoVariableTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_AutoVariableTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_AutoFixedTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.AutoFixedTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_AutoFixedTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_AutoIncludedOvertimeTimeAccountCorrection,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.AutoIncludedOvertimeTimeAccountCorrection, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_AutoIncludedOvertimeTimeAccountCorrection,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_BalanceAfterMonth,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.BalanceAfterMonth, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_BalanceAfterMonth,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType)
            },
            new()
            {
                ColumnType = ColumnType.TimeAccountList_Premium,
                Selector = dataTuple =>
                    Eq3CellValueFactory.CreateTimeSpanCellValueWithRenderingType(dataTuple.TimeAccountList.Sums?.Premium, settings.TimeSpanRenderingType),
                Header = Properties.Resources.TimeAccountList_Premium,
                Format = ColumnDefinitionUtils.GetCellValueFormatFromRenderingType(settings.TimeSpanRenderingType),
                IsSummable = true
            }
        };
        // A null definition collection simply adds no custom columns.
        if (settings.CustomStaffMasterDataDefinitions != null)
        {
            // Each definition adds one column, in the collection's order, after the fixed columns.
            foreach (var customStaffMasterDataDefinition in settings.CustomStaffMasterDataDefinitions)
            {
                // All custom columns share one ColumnType, so SubKey carries the definition Id to
                // tell them apart.
                var definition = new ColumnDefinition<TimeAccountListTuple>
                {
                    ColumnType = ColumnType.TimeAccountList_CustomStaffMasterDataDefinition,
                    SubKey = customStaffMasterDataDefinition.Id,
                    Selector = dataTuple =>
                    {
                        // The lambda captures the loop variable. C# foreach makes a new variable
                        // on each iteration, so each column keeps its own definition.
                        // CustomStaffMasterDataValues must not be null. If a staff member has
                        // several values with the same DefinitionId, the first one wins.
                        var firstOrDefault =
                            (dataTuple.TimeAccountList.Staff).CustomStaffMasterDataValues
                            .FirstOrDefault(x => x.DefinitionId == customStaffMasterDataDefinition.Id);
                        // A staff member without a value for this definition gives a text cell
                        // created from null.
                        return
                            Eq3CellValueFactory.CreateTextCellValue(firstOrDefault
                                ?.Value);
                    },
                    Header = customStaffMasterDataDefinition.Name
                };
                // The column header is the definition's Name, not a resource string.
                columnDefinitions.Add(definition);
            }
        }

        // The list is returned as it is; the table writer gets it in this order.
        return columnDefinitions;
    }

    /// <summary>
    /// Row type for the generic table writer. Each instance holds one time account list.
    /// </summary>
    private class TimeAccountListTuple
    {
        /// <summary>
        /// Every selector reads through this property, so it must be set on each tuple before the
        /// tuple is written.
        /// </summary>
        public TimeAccountListDto TimeAccountList { get; set; }
    }
}
