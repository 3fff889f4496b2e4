/*
 * Builds a spreadsheet listing leave figures per staff member and returns it as a stream.
 * GenerateFile takes a workbook from the base class and adds one worksheet.
 * WriteContentToWorksheet fills it with a header, one row per staff entry and a sum row, then the
 * columns are auto-sized and GenerateExportFile turns the workbook into the result. The list from
 * GenerateColumnDefinitions drives both the header and every data row: twelve fixed staff and
 * leave columns, then one column per custom master-data definition, then a validity column.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Common.Staff;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.Leave;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation
{
    using Resources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;
    /// <summary>
    /// Implements IStaffLeaveInfoExporter; workbook setup and file generation come from
    /// BaseEvaluationExporter.
    /// </summary>
    public class TelerikStaffLeaveInfoExporter : BaseEvaluationExporter,
        IStaffLeaveInfoExporter
    {
        public Stream GenerateFile(StaffLeaveInfoExportParametersDto settings)
        {
            // Checks the parameter object before any workbook is created.
            CheckUtils.EnsureNotNull(settings);

            // The workbook is disposed when the using block ends, which happens only after
            // GenerateExportFile has returned the stream.
            using (var workbook = GenerateConfiguredWorkbook())
            {
                var workSheet = workbook.Worksheets.Add();
                WriteContentToWorksheet(workSheet,settings);
                // Runs after every row, including the sum row, is written, so the widths account
                // for all content.
                WorksheetUtils.AutoAdjustColumnWidth(workSheet, 80);
                // Must run inside the using block while the workbook is still alive; returning
                // from here disposes the workbook afterwards.
                return GenerateExportFile(workbook, settings);
            }
        }

        private void WriteContentToWorksheet(
            Worksheet worksheet,
            StaffLeaveInfoExportParametersDto settings)
        {
            CheckUtils.EnsureNotNull(worksheet, settings);
            var columns = GenerateColumnDefinitions(settings);
            // Header cells wrap at a fixed row height so long header texts can break over several
            // lines instead of widening columns.
            var tableWriter = new TableWriter<StaffLeaveInfoTuple>(worksheet,columns)
            {
                HeaderRowSettings = new HeaderRowSettings
                {
                    IsWrapped = true,
                    Height = 40
                }
            };

            // The header is written before any data tuple is passed to the writer.
            tableWriter.WriteHeader();

            // Each entry becomes one row, in the order of the collection; with an empty collection
            // the sheet holds only the header and the sum row.
            foreach (var staffLeaveInformation in settings.StaffLeaveInformation)
            {
                var dataTuple = new StaffLeaveInfoTuple
                {
                    StaffLeaveInformation = staffLeaveInformation
                };
                tableWriter.WriteDataTuple(dataTuple);
            }

            // Called once after the loop, so the sum row follows every data row; the staff name
            // column type is passed to the writer here.
            tableWriter.WriteSumRow(ColumnType.StaffLeaveInfo_StaffName);

            tableWriter.UseFrozenPane(2);
        }

        /// <summary>
        /// Column order is fixed staff and leave columns, then custom definitions, then validity;
        /// for example, two custom definitions give 12 + 2 + 1 = 15 columns.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffLeaveInfoTuple>> GenerateColumnDefinitions(
            StaffLeaveInfoExportParametersDto settings)
        {
            // The name cell is built as surname, comma, space, forename, so surname "A" and
            // forename "B" give "A, B". The basic entitlement, total entitlement, taken, planned
            // and residual columns use the nullable double factory, while additional, inherited,
            // paid-off, expired and taken-over use the plain one. Every leave column is flagged
            // summable; the number and name columns are not.
            var columns = new List<ColumnDefinition<StaffLeaveInfoTuple>>
            {
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    // The staff number is written as an integer cell rather than text.
                    ColumnType = ColumnType.StaffLeaveInfo_StaffNumber,
                    Selector = (dataTuple) => Eq3CellValueFactory
                        .CreateIntegerCellValue(dataTuple.StaffLeaveInformation.Staff.Number),
                    Header = Resources.StaffLeaveInfo_StaffNumber
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_StaffName,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateTextCellValue(
                            dataTuple.StaffLeaveInformation.Staff.Surname
                            +", "+
                            dataTuple.StaffLeaveInformation.Staff.Forename),
                    Header = Resources.StaffLeaveInfo_Name
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_BasicLeaveEntitlement,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateNullableDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement),
                    Header = Resources.StaffLeaveInfo_BasicLeaveEntitlement,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_AdditionalLeaveEntitlement,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveEntitlement.AdditionalLeaveEntitlement),
                    Header = Resources.StaffLeaveInfo_AdditionalLeaveEntitlement,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_InheritedLeaveEntitlement,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement),
                    Header = Resources.StaffLeaveInfo_InheritedLeaveEntitlement,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_TotalLeaveEntitlement,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateNullableDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement),
                    Header = Resources.StaffLeaveInfo_TotalLeaveEntitlement,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_TakenLeave,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateNullableDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveUsage.TakenLeave),
                    Header = Resources.StaffLeaveInfo_TakenLeave,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_PlannedLeave,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateNullableDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveUsage.PlannedLeave),
                    Header = Resources.StaffLeaveInfo_PlannedLeave,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_PaidOffLeave,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveUsage.PaidOffLeave),
                    Header = Resources.StaffLeaveInfo_PaidOffLeave,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_ExpiredLeave,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveUsage.ExpiredLeave),
                    Header = Resources.StaffLeaveInfo_ExpiredLeave,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_TakenOverLeave,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveUsage.TakenOverLeave),
                    Header = Resources.StaffLeaveInfo_TakenOverLeave,
                    IsSummable = true
                },
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    ColumnType = ColumnType.StaffLeaveInfo_ResidualLeave,
                    Selector = dataTuple => Eq3CellValueFactory
                        .CreateNullableDoubleCellValue(dataTuple.StaffLeaveInformation.StaffLeaveUsage.ResidualLeave),
                    Header = Resources.StaffLeaveInfo_ResidualLeave,
                    IsSummable = true
                }
            };

            // When the definition list is null or empty, no custom columns are added and the
            // validity column directly follows the residual leave column.
            if (settings.CustomStaffMasterDataDefinitions != null)
            {
                // Each lambda built in this loop captures that iteration's own definition, because
                // C# scopes the foreach variable per iteration, so every column reads its own
                // definition Id.
                foreach (var customStaffMasterDataDefinition in settings.CustomStaffMasterDataDefinitions)
                {
                    // All custom columns share one ColumnType; SubKey holds the definition Id to
                    // tell them apart. The selector takes the first staff value whose DefinitionId
                    // matches, and if none matches, the null-conditional yields null text for that
                    // cell. The header is the definition's own name rather than a resource string.
                    var columnDefinition = new ColumnDefinition<StaffLeaveInfoTuple>()
                    {
                        ColumnType = ColumnType.StaffLeaveInfo_CustomStaffMasterDataDefinition,
                        SubKey = customStaffMasterDataDefinition.Id,
                        Selector = dataTuple => Eq3CellValueFactory
                            .CreateTextCellValue(
                                dataTuple.StaffLeaveInformation.Staff.CustomStaffMasterDataValues
                                    .FirstOrDefault(x => x.DefinitionId == customStaffMasterDataDefinition.Id)
                                    ?.Value),
                        Header = customStaffMasterDataDefinition.Name
                    };
                    // Custom columns appear in the order the definitions are listed in the
                    // settings.
                    columns.Add(columnDefinition);
                }
            }

            // Appended after the custom columns so the validity flag is always the last column.
            columns.AddRange(new[]{
                new ColumnDefinition<StaffLeaveInfoTuple>
                {
                    // Written as a boolean cell from the entry's IsValid value.
                    ColumnType = ColumnType.StaffLeaveInfo_IsValid,
                    Selector = (dataTuple) => Eq3CellValueFactory
                        .CreateBoolCellValue(dataTuple.StaffLeaveInformation.IsValid),
                    Header = Resources.StaffLeaveInfo_IsValid
                }});
            // The list is returned as IEnumerable; its order is the left-to-right column order of
            // the sheet.
            return columns;
        }

        /// <summary>
        /// Wraps one StaffLeaveInformationDto so the generic TableWriter and the column selectors
        /// work on a single row type.
        /// </summary>
        private class StaffLeaveInfoTuple
        {
            public StaffLeaveInformationDto StaffLeaveInformation { get; set; }
        }
    }
}
