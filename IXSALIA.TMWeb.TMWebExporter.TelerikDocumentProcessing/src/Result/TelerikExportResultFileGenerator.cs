/*
 * Turns an export result into a CSV stream. GetContent lays the report out as a grid of strings in
 * a CsvContent: a summary, the list of overall errors, an error table for failed staff, and an
 * information table for staff with validity details. The error table appears only when
 * StaffInfoExecutionFailed is among the errors. The information table appears only when
 * IsInformationNeeded finds validity details. Each section helper gets its start row from the
 * index returned by the previous one. GenerateWorkbook copies the grid into a single Telerik
 * worksheet, and CsvFormatProvider writes that worksheet into a MemoryStream.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Result
{
    public class TelerikExportResultFileGenerator : IExportResultFileGenerator
    {
        /// <summary>
        /// The MemoryStream is handed to the caller, who must dispose it.
        /// </summary>
        public Stream GenerateCsvFile(ExportResultDto exportResult)
        {
            CheckUtils.EnsureNotNull(exportResult);
            var content = GetContent(exportResult);
            var document = GenerateWorkbook(content);

            var stream = new MemoryStream();
            var formatProvider = new CsvFormatProvider();
            formatProvider.Export(document, stream);
            return stream;
        }

        /// <summary>
        /// Each row's own count bounds the inner loop, so rows may have different lengths. A row
        /// with no cells writes nothing.
        /// </summary>
        private Workbook GenerateWorkbook(CsvContent content)
        {
            var workbook = new Workbook
            {
                Name = Properties.Resources.WorkbookName
            };
            var workSheet = workbook.Worksheets.Add();
            workSheet.Name = Properties.Resources.WorksheetName;

            for (int rows = 0; rows < content.Count; rows++)
            {
                for (int cells = 0; cells < content[rows].Count; cells++)
                {
                    workSheet.Cells[rows, cells].SetValue(content[rows][cells]);
                }
            }

            return workbook;
        }

        private CsvContent GetContent(ExportResultDto exportResult)
        {
            CheckUtils.EnsureNotNull(exportResult);

            var content = new CsvContent();

            // The summary starts at row 1. Later sections start two rows after the index returned
            // by the previous helper, so a blank row sits between sections.
            var indexOfLastWrittenRow = 1;
            indexOfLastWrittenRow = SetSummary(content, exportResult, indexOfLastWrittenRow);
            indexOfLastWrittenRow = SetProblemSummary(content, exportResult, indexOfLastWrittenRow + 2);
            // Comparing with true makes a null ErrorTypes count as false.
            if (exportResult.ErrorTypes?.Contains(OverallErrorType.StaffInfoExecutionFailed) == true)
                indexOfLastWrittenRow = AddErrorTable(content, exportResult, indexOfLastWrittenRow + 2);

            if (IsInformationNeeded(exportResult))
            {
                indexOfLastWrittenRow = AddInformationSummary(content, indexOfLastWrittenRow + 2);
                // The table header goes on the row directly below the information title.
                AddInformationTable(content, exportResult, indexOfLastWrittenRow + 1);
            }
                
            return content;
        }

        /// <summary>
        /// Returns the same row it wrote, so the information table starts right below the title.
        /// </summary>
        private int AddInformationSummary(CsvContent content, int indexOfLastWrittenRow)
        {
            content[0, indexOfLastWrittenRow] = Properties.Resources.OverallInformationType_SomeInformations;
            return indexOfLastWrittenRow;
        }

        /// <summary>
        /// Writes the title and the translated overall result on consecutive rows and returns the
        /// second row. For example, a start of 1 fills rows 1 and 2 and returns 2.
        /// </summary>
        private int SetSummary(CsvContent content, ExportResultDto exportResult, int startingRowIndex)
        {
            content[0, startingRowIndex] = Properties.Resources.ExportResultSummary;
            var overallResult = TranslationUtils.TranslateOverallResultType(exportResult.Overall);
            content[0, startingRowIndex + 1] = overallResult;
            return startingRowIndex + 1; 
        }

        /// <summary>
        /// Writes one translated error per row in column 0 and returns the last row written. For
        /// example, a start of 4 with three errors fills rows 4 to 6 and returns 6. With no errors,
        /// nothing is written and the start row is returned.
        /// </summary>
        private int SetProblemSummary(CsvContent content, ExportResultDto exportResult, int startingRowIndex)
        {
            var problems = exportResult.ErrorTypes?.ToList() ?? Enumerable.Empty<OverallErrorType>();
            if (problems.Any())
            {
                for (int i = 0; i < problems.Count(); i++)
                {
                    var problem = problems.ElementAt(i);
                    content[0, startingRowIndex + i] = TranslationUtils.TranslateOverallErrorType(problem);
                }
                return startingRowIndex + problems.Count() - 1;
            }

            return startingRowIndex;
        }

        /// <summary>
        /// Lists only staff whose WasSuccessful is false, with identity in columns 0 to 2 and
        /// translated errors from column 3 on. The header row at startingRowIndex is written after
        /// the loop, once the largest error count is known. The method returns the row after the
        /// last staff row.
        /// </summary>
        private int AddErrorTable(CsvContent content, ExportResultDto exportResult, int startingRowIndex)
        {
            var employees = exportResult.StaffInfo.ToList() ?? Enumerable.Empty<StaffInfoResultDto>();
            var countOfMaxProblemsPerStaff = 0;
            var rowCounter = startingRowIndex + 1;
            foreach (var employee in employees)
            {
                if (!employee.WasSuccessful)
                {
                    var staff = employee.Staff;
                    var problems = (employee.ErrorTypes?.ToList() ?? Enumerable.Empty<StaffInfoErrorType>());

                    countOfMaxProblemsPerStaff = Math.Max(countOfMaxProblemsPerStaff, problems.Count());
                    
                    AddStaffInfos(content, staff, rowCounter);
                    var columnCounter = 3;
                    foreach (var problem in problems)
                    {
                        content[columnCounter++, rowCounter] = TranslationUtils.TranslateStaffInfoErrorType(problem);
                    }
                    rowCounter++;
                }
            }

            var tableHeaderRowCoordinate = startingRowIndex;
            SetTableColumnHeaderLine(content, tableHeaderRowCoordinate, countOfMaxProblemsPerStaff, TableType.Error);

            return rowCounter;
        }

        /// <summary>
        /// Same layout as the error table, but it selects staff with non-empty ValidityDetails and
        /// writes translated validity details.
        /// </summary>
        private int AddInformationTable(CsvContent content, ExportResultDto exportResult, int startingRowIndex)
        {
            if (!IsInformationNeeded(exportResult))
                return startingRowIndex;

            var employees = exportResult.StaffInfo.ToList() ?? Enumerable.Empty<StaffInfoResultDto>();
            var countOfMaxProblemsPerStaff = 0;
            var rowCounter = startingRowIndex + 1;
            foreach (var employee in employees)
            {
                if (!employee.ValidityDetails.Empty())
                {
                    var staff = employee.Staff;
                    var problemsInformation = (employee.ValidityDetails?.ToList() ?? Enumerable.Empty<StaffInfoValidityDetailType>());

                    countOfMaxProblemsPerStaff = Math.Max(countOfMaxProblemsPerStaff, problemsInformation.Count());

                    AddStaffInfos(content, staff, rowCounter);
                    var columnCounter = 3;
                    foreach (var problem in problemsInformation)
                    {
                        content[columnCounter++, rowCounter] = TranslationUtils.TranslateStaffInfoInformationType(problem);
                    }
                    rowCounter++;
                }
            }

            var tableHeaderRowCoordinate = startingRowIndex;
            SetTableColumnHeaderLine(content, tableHeaderRowCoordinate, countOfMaxProblemsPerStaff, TableType.Information);

            return rowCounter;
        }

        /// <summary>
        /// A null surname or forename is written as an empty string.
        /// </summary>
        private void AddStaffInfos(CsvContent content, StaffInformationDto employee, int rowCounter)
        {
            content[0, rowCounter] = employee.Number.ToString();
            content[1, rowCounter] = employee.Surname ?? string.Empty;
            content[2, rowCounter] = employee.Forename ?? string.Empty;
        }

        /// <summary>
        /// Numbers the type columns when some staff row has more than one entry. For example, a
        /// maximum of 3 gives "1. X", "2. X" and "3. X" in columns 3 to 5. Otherwise one unnumbered
        /// header goes in column 3, including when the maximum is 0.
        /// </summary>
        private void SetTableColumnHeaderLine(CsvContent content, int rowCoordinate, int countOfMaxProblemsPerStaff, TableType type)
        {
            content[0, rowCoordinate] = Properties.Resources.ExportResultTableHeader_ID;
            content[1, rowCoordinate] = Properties.Resources.ExportResultTableHeader_Surname;
            content[2, rowCoordinate] = Properties.Resources.ExportResultTableHeader_Forename;

            string errorTypeString = GetTypeAsString(type);

            if (countOfMaxProblemsPerStaff > 1)
            {
                for (int i = 1; i <= countOfMaxProblemsPerStaff; i++)
                {
                    content[2 + i, rowCoordinate] = $"{i}. {errorTypeString}";
                }
            }
            else
            {
                content[3, rowCoordinate] = errorTypeString;
            }
        }

        /// <summary>
        /// Returns true at the first staff entry with non-empty ValidityDetails.
        /// </summary>
        private bool IsInformationNeeded(ExportResultDto exportResult)
        {
            foreach (var employee in exportResult.StaffInfo)
            {
                if (!employee.ValidityDetails.Empty())
                    return true;
            }
            return false;
        }

        private string GetTypeAsString(TableType type)
        {
            switch (type)
            {
                case TableType.Error:
                    return Properties.Resources.ExportResultTableHeader_ExportError;
                case TableType.Information:
                    return Properties.Resources.ExportResultTableHeader_ExportInfo;
                default:
                    // Reached only for TableType values other than Error and Information.
                    throw new NotSupportedException("not supported type of table");
            }
        }
    }

    /// <summary>
    /// Grid of strings stored row by row, where x is the column and y is the row. The grid grows
    /// when a cell is written.
    /// </summary>
    internal class CsvContent
    {
        private readonly List<List<string>> list;

        public CsvContent()
        {
            list = new List<List<string>>();
        }

        public string this[int x, int y]
        {
            get
            {
                // Reading outside the grid returns null instead of throwing.
                if (y >= list.Count || x >= list[y].Count)
                    return null;
                return list[y][x];
            }
            set
            {
                // Adds empty rows up to y, then pads row y with empty strings up to x. For
                // example, setting [3, 5] on an empty grid creates rows 0 to 5 and gives row 5
                // four cells, with the value in the last.
                while (y >= list.Count)
                    list.Add(new List<string>());
                while (x >= list[y].Count)
                    list[y].Add(string.Empty);

                list[y][x] = value;
            }
        }

        /// <summary>
        /// Returns the stored row list itself, or null when y is past the last row.
        /// </summary>
        public List<string> this[int y]
        {
            get
            {
                if (y >= list.Count)
                    return null;
                return list[y];
            }
        }

        public int Count => list.Count;
    }
}
