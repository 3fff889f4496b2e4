/*
 * Builds the semicolon-separated Dalug text file and adds it to the zip archive handed to
 * AddSpecificEntriesToZipFileAsync, an override of the base generator. The file is written into
 * memory through CsvHelper and then added as a zip entry whose name comes from the calculation
 * month and client number. The content is one header row with consultant number, client number and
 * month. It is followed by one row per staff member and wage type in the monthly calculation
 * result, with time-span rows before day rows for each staff member.
 */
using IXSALIA.Library.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Ionic.Zip;
using System.Threading.Tasks;
using System.Threading;
using System.Globalization;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.FileGeneration.Specific
{
    public class DalugExportFileGeneratorCore : BaseExportFileGeneratorCore<DalugExportDto>, IDalugExportFileGeneratorCore
    {
        public DalugExportFileGeneratorCore(IUserDocumentCore userDocumentCore) 
            : base(userDocumentCore)
        {
        }

        protected async override Task AddSpecificEntriesToZipFileAsync(ZipFile zipArchive, DalugExportDto exportData, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(zipArchive, exportData);

            byte[] exportFileContentAsByteArray;
            using (MemoryStream exportFileContentAsMemoryStream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(exportFileContentAsMemoryStream))
                {
                    // The current culture also formats numbers such as Value, so the decimal
                    // separator in the file follows the machine's culture settings.
                    using (CsvWriter csvWriter = new CsvWriter(writer, CultureInfo.CurrentCulture))
                    {
                        await WriteExportDataViaCsvWriterAsync(exportData, csvWriter);

                        // Flushing pushes the writer's buffered text into the memory stream;
                        // without it the byte array taken next could miss the end of the file.
                        await writer.FlushAsync();

                        exportFileContentAsByteArray = exportFileContentAsMemoryStream.ToArray();
                    }
                }
            }

            string exportFileName = GenerateExportFileName(exportData);
            
            // The bytes are wrapped in a new MemoryStream because the stream they were written to
            // is disposed once the using blocks end.
            zipArchive.AddEntry(exportFileName, new MemoryStream(exportFileContentAsByteArray));
        }

        protected override UserDocumentType GetUserDocumentTypeForExportFile()
        {
            return UserDocumentType.DalugExportFile;
        }

        private async Task WriteExportDataViaCsvWriterAsync(DalugExportDto dalugExport, CsvWriter csvWriter)
        {
            CheckUtils.EnsureNotNull(dalugExport, csvWriter);

            // Set before any record is written, so every row, the header included, uses
            // semicolons.
            csvWriter.Configuration.Delimiter = ";";

            await WriteFirstRowAsync(dalugExport, csvWriter);
            await WriteMonthlyCapturingDefinitionAsync(dalugExport, csvWriter);
        }

        private async Task WriteFirstRowAsync(DalugExportDto dalugExport, CsvWriter csvWriter)
        {
            CheckUtils.EnsureNotNull(dalugExport, csvWriter);

            // The Month string is built from the numeric month and the year, so month 3 gives "03"
            // followed by a slash and the four-digit year.
            ExportFileFirstRow firstRow = new ExportFileFirstRow()
            {
                TaxConsultantNumber = dalugExport.DalugConfiguration.TaxConsultantNumber,
                ClientNumber = dalugExport.DalugConfiguration.ClientNumber,
                //Format month as "MM/yyyy"
                Month = $"{(int)dalugExport.CalculationMonth.YearMonth:00}/{dalugExport.CalculationMonth.Year:0000}"
            };

            csvWriter.WriteRecord(firstRow);
            await csvWriter.NextRecordAsync();
        }

        private async Task WriteMonthlyCapturingDefinitionAsync(DalugExportDto dalugExport, CsvWriter csvWriter)
        {
            CheckUtils.EnsureNotNull(dalugExport, csvWriter);

            IList<ExportFileEntry> entries = new List<ExportFileEntry>();
            
            foreach (var calculatedStaff in dalugExport.CalculationResult.MonthlyCapturingDefinition.Staff)
            {
                // Single throws when no staff entry or more than one has this id, so every
                // calculated staff id must appear exactly once in dalugExport.Staff.
                var desiredStaff = dalugExport.Staff.Single(x => x.Id == calculatedStaff.StaffId);

                foreach (var wageTypeId in calculatedStaff.TimeSpanWageTypeEvaluation.Keys)
                {
                    // Same rule for wage types: each wage type id in the evaluation needs exactly
                    // one match in dalugExport.WageTypes.
                    var desiredWageType = dalugExport.WageTypes.Single(x => x.Id == wageTypeId);

                    var timeEvaluation = calculatedStaff.TimeSpanWageTypeEvaluation[wageTypeId];
                    
                    var exportEntry = new ExportFileEntry()
                    {
                        StaffNumber = desiredStaff.StaffNumberForExport,
                        WageTypeExternalId = desiredWageType.ExternalId,
                        //Round VALUE to at most 2 decimal places. Numbers ending in X.XX5 are rounded up.
                        Value = Math.Round(timeEvaluation.TotalHours, 2, MidpointRounding.AwayFromZero)
                    };
                    entries.Add(exportEntry);
                }

                // Day values are written as they come, without rounding.
                foreach (var wageTypeId in calculatedStaff.DayWageTypeEvaluation.Keys)
                {
                    var desiredWageType = dalugExport.WageTypes.Single(x => x.Id == wageTypeId);
                    var dayEvaluation = calculatedStaff.DayWageTypeEvaluation[wageTypeId];
                    
                    // Only the staff number, wage type and value are set, so the other columns of
                    // the row stay empty.
                    var exportEntry = new ExportFileEntry()
                    {
                        StaffNumber = desiredStaff.StaffNumberForExport,
                        WageTypeExternalId = desiredWageType.ExternalId,
                        Value = dayEvaluation
                    };
                    entries.Add(exportEntry);
                }
            }

            // Rows are written only after all entries are built, keeping the order of staff, then
            // time-span wage types, then day wage types.
            foreach (var entry in entries)
            {
                csvWriter.WriteRecord(entry);
                await csvWriter.NextRecordAsync();
            }
        }

        private string GenerateExportFileName(DalugExportDto exportData)
        {
            CheckUtils.EnsureNotNull(exportData);

            // The year is padded to four digits and the month to two, so month 3 with client
            // number 42 gives a name ending in ".03_42.txt".
            return $"Export_{exportData.CalculationMonth.Year:D4}.{(int)exportData.CalculationMonth.YearMonth:D2}_{exportData.DalugConfiguration.ClientNumber}.txt";
        }

        #region Private helper classes

        /// <summary>
        /// The Index attributes fix the column order for CsvHelper, independent of property order.
        /// </summary>
        private class ExportFileFirstRow
        {
            [Index(0)]
            public int TaxConsultantNumber { get; set; }
            [Index(1)]
            public int ClientNumber { get; set; }
            [Index(2)]
            public string Month { get; set; }
        }

        /// <summary>
        /// Seven columns in total; WorkingDay, CalendaryCapturingTypeKey, TimeSpanAppraisal and
        /// DayAppraisal are never set here and are written as empty fields.
        /// </summary>
        private class ExportFileEntry
        {
            [Index(0)]
            public string StaffNumber { get; set; }
            [Index(1)]
            public int? WorkingDay { get; set; }
            [Index(2)]
            public string CalendaryCapturingTypeKey { get; set; }
            [Index(3)]
            public int? WageTypeExternalId { get; set; }
            [Index(4)]
            public double? TimeSpanAppraisal { get; set; }
            [Index(5)]
            public double? DayAppraisal { get; set; }
            [Index(6)]
            public double? Value { get; set; }
        }

        #endregion
    }
}
