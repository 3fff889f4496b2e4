/*
 * Builds the Lexware payroll export as a semicolon-separated text file and adds it to a zip
 * archive. The archive override writes CSV rows into a memory stream, copies the bytes and adds
 * them as one entry named from the calculation month. Rows come from each calculated staff
 * member's time-span and day wage type evaluations, each matched to a staff member and a wage type
 * in the same DTO by id. The document-type override tags the stored file as a Lexware export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using Ionic.Zip;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.FileGeneration.Specific
{
    public class LexwareExportFileGeneratorCore : BaseExportFileGeneratorCore<LexwareExportDto>,
        ILexwareExportFileGeneratorCore
    {
        public LexwareExportFileGeneratorCore(IUserDocumentCore userDocumentCore) : base(userDocumentCore)
        {
        }

        protected override async Task AddSpecificEntriesToZipFileAsync(ZipFile zipArchive,
            LexwareExportDto exportData, System.Threading.CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(zipArchive, exportData);
            byte[] exportFileContent;
            using (var exportFileContentAsMemoryStream = new MemoryStream())
            {
                using (var writer = new StreamWriter(exportFileContentAsMemoryStream))
                {
                    // The current culture decides how Value is formatted, so under a German
                    // culture 7.5 is written as "7,5"; the delimiter is set to ";" later.
                    using (var csvWriter = new CsvWriter(writer, CultureInfo.CurrentCulture))
                    {
                        WriteExportDataViaCsvWriter(exportData, csvWriter);
                        // Flushes the StreamWriter so its buffered text reaches the memory stream
                        // before the bytes are copied; without it the copy could miss trailing
                        // rows.
                        await writer.FlushAsync();
                        // The bytes are copied inside the using blocks because the memory stream
                        // is disposed when they end; the zip entry later reads from a new stream
                        // over this copy.
                        exportFileContent = exportFileContentAsMemoryStream.ToArray();
                    }
                }
            }

            zipArchive.AddEntry(DetermineFileName(exportData), new MemoryStream(exportFileContent));
        }

        private string DetermineFileName(LexwareExportDto exportData)
        {
            // Year is padded to four digits and month to two, so year 12 and month 7 give
            // "Export_0012.07.txt".
            return string.Format("Export_{0:D4}.{1:D2}.txt", exportData.CalculationMonth.Year,
                (int) (exportData.CalculationMonth.YearMonth));
        }

        #region Export Content Generation

        private void WriteExportDataViaCsvWriter(LexwareExportDto lexwareExport, CsvWriter csvWriter)
        {
            CheckUtils.EnsureNotNull(lexwareExport, csvWriter);
            // Set before any record is written, so the header and every row use semicolons.
            csvWriter.Configuration.Delimiter = ";";

            WriteMonthlyCapturingDefinition(lexwareExport, csvWriter);
        }

        private void WriteMonthlyCapturingDefinition(LexwareExportDto lexwareExport, CsvWriter csvWriter)
        {
            CheckUtils.EnsureNotNull(lexwareExport, csvWriter);
            var exportFileEntries = new List<ExportFileEntry>();
            foreach (var calculatedStaff in lexwareExport.CalculationResult.MonthlyCapturingDefinition.Staff)
            {
                // Single throws if no staff entry, or more than one, has this id, which aborts the
                // whole export.
                var evaluatedStaff = lexwareExport.Staff.Single(x => x.Id == calculatedStaff.StaffId);

                foreach (var wageTypeId in calculatedStaff.TimeSpanWageTypeEvaluation.Keys)
                {
                    // Same rule for wage types: each evaluated wage type id must appear exactly
                    // once in WageTypes.
                    var evaluatedWageType = lexwareExport.WageTypes.Single(x => x.Id == wageTypeId);
                    var wageTypeEvaluation = calculatedStaff.TimeSpanWageTypeEvaluation[wageTypeId];
                    var exportFileEntry = new ExportFileEntry
                    {
                        Year = lexwareExport.CalculationMonth.Year,
                        Month = (int) lexwareExport.CalculationMonth.YearMonth,
                        StaffNumber = evaluatedStaff.StaffNumberForExport,
                        WageTypeExternalId = evaluatedWageType.ExternalId,
                        Value = Math.Round(wageTypeEvaluation.TotalHours, 2, MidpointRounding.AwayFromZero)
                    };
                    exportFileEntries.Add(exportFileEntry);
                }

                foreach (var wageTypeId in calculatedStaff.DayWageTypeEvaluation.Keys)
                {
                    var evaluatedWageType = lexwareExport.WageTypes.Single(x => x.Id == wageTypeId);
                    var wageTypeEvaluation = calculatedStaff.DayWageTypeEvaluation[wageTypeId];
                    var exportFileEntry = new ExportFileEntry
                    {
                        Year = lexwareExport.CalculationMonth.Year,
                        Month = (int) lexwareExport.CalculationMonth.YearMonth,
                        StaffNumber = evaluatedStaff.StaffNumberForExport,
                        WageTypeExternalId = evaluatedWageType.ExternalId,
                        Value = wageTypeEvaluation
                    };
                    exportFileEntries.Add(exportFileEntry);
                }
            }

            // Writes a header row from the Name attributes, then one row per entry, with columns
            // ordered by the Index attributes rather than by property order.
            csvWriter.WriteRecords(exportFileEntries);
        }

        #endregion

        protected override UserDocumentType GetUserDocumentTypeForExportFile()
        {
            return UserDocumentType.LexwareExportFile;
        }

        // This class is a private nested class because we need some naming attributes for the CSV generation
        // however we don't want to pollute the DTO classes with this presentation layer concern.
        // These data should stay layout agnostic.
        private class ExportFileEntry
        {
            [Name("Jahr")]
            [Index(0)]
            public int Year { get; set; }

            [Name("Monat")]
            [Index(1)]
            public int Month { get; set; }

            [Name("Personalnummer")]
            [Index(2)]
            public string StaffNumber { get; set; }

            [Name("Lohnartnummer")]
            [Index(3)]
            public int WageTypeExternalId { get; set; }

            [Name("Wert")]
            [Index(4)]
            public double Value { get; set; }
        }
    }
}
