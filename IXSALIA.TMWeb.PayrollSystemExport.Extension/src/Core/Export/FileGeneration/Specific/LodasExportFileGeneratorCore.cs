/*
 * Builds a payroll export as a semicolon-separated text file and adds it to a zip archive supplied
 * by the base generator. The file is written in a fixed order of INI-style sections: general
 * header data, record descriptions, deletion records, then transaction records. Each data row
 * starts with a numeric ID that points to one of four record description lines. All sections share
 * a single CsvWriter over one in-memory StreamWriter. INI headers are written straight to that
 * StreamWriter, and data rows go through CsvHelper class maps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using CsvHelper.TypeConversion;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using Ionic.Zip;
using IniParser;
using IniParser.Model;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.FileGeneration.Specific;

public class LodasExportFileGeneratorCore : BaseExportFileGeneratorCore<LodasExportDto>, ILodasExportFileGeneratorCore
{
    /// <summary>
    /// Record description ID for hour-based wage type rows. It must equal the leading number of the
    /// first description line written in WriteContentDescriptionSectionAsync.
    /// </summary>
    private const int exportFileEntryDescriptionIdForTimeSpanWageTypes = 1;

    /// <summary>
    /// Record description ID for day-based wage type rows, matching description line "2;...".
    /// </summary>
    private const int exportFileEntryDescriptionIdForDayWageTypes = 2;
    /// <summary>
    /// IDs 3 and 4 select the deletion descriptions, which have the same layout as 1 and 2 but no
    /// value column.
    /// </summary>
    private const int exportFileEntryDescriptionIdForDeletingTimeSpanWageTypes = 3;
    private const int exportFileEntryDescriptionIdForDeletingDayWageTypes = 4;

    public LodasExportFileGeneratorCore(IUserDocumentCore userDocumentCore) : base(userDocumentCore)
    {
    }

    protected override async Task AddSpecificEntriesToZipFileAsync(ZipFile zipArchive, LodasExportDto exportData,
        CancellationToken cancellationToken)
    {
        CheckUtils.EnsureNotNull(zipArchive, exportData);

        byte[] exportFileContent;

        // The stream is built fully in memory so its bytes can be handed to the zip archive after
        // the writers are disposed.
        using (var exportFileContentAsMemoryStream = new MemoryStream())
        {
            using (var writer = new StreamWriter(exportFileContentAsMemoryStream))
            {
                using (var csvWriter = new CsvWriter(writer, CultureInfo.CurrentCulture))
                {
                    await WriteExportDataViaCsvWriterAsync(exportData, csvWriter);
                    // StreamWriter buffers its output, so without this flush ToArray would miss
                    // the text that has not been written through yet.
                    await writer.FlushAsync();
                    exportFileContent = exportFileContentAsMemoryStream.ToArray();
                }
            }
        }

        // Wraps a copy of the bytes in a new stream, because the original MemoryStream is already
        // disposed when the using blocks end.
        zipArchive.AddEntry(DetermineFileName(exportData), new MemoryStream(exportFileContent));
    }

    protected override UserDocumentType GetUserDocumentTypeForExportFile()
    {
        return UserDocumentType.LodasExportFile;
    }

    private async Task WriteExportDataViaCsvWriterAsync(LodasExportDto lodasExport, CsvWriter csvWriter)
    {
        CheckUtils.EnsureNotNull(lodasExport, csvWriter);

        // Class maps must be registered before the first WriteRecord call for their type. Each map
        // fixes the column order of its record type.
        csvWriter.Configuration.Delimiter = ";";
        csvWriter.Configuration.RegisterClassMap<ExportFileEntryForTimeSpanWageTypeMap>();
        csvWriter.Configuration.RegisterClassMap<ExportFileEntryForDayWageTypeMap>();
        csvWriter.Configuration.RegisterClassMap<ExportFileEntryForDeletingWageTypesMap>();

        // The section order is significant: record descriptions must come before the rows that
        // refer to them by ID, and deletions are written ahead of the new transaction data.
        await WriteGeneralSectionAsync(lodasExport, csvWriter);
        await WriteContentDescriptionSectionAsync(csvWriter);
        await WriteDeletionSectionAsync(lodasExport, csvWriter);
        await WriteTransactionDataSectionAsync(lodasExport, csvWriter);
    }

    private string DetermineFileName(LodasExportDto lodasExport)
    {
        // The month is padded to two digits. For example, month 3 with client number 12345 gives
        // "Export_<year>.03_12345.txt".
        return $"Export_{lodasExport.CalculationMonth.Year:D4}.{(int)lodasExport.CalculationMonth.YearMonth:D2}_{lodasExport.LodasConfiguration.ClientNumber}.txt";
    }

    private async Task WriteGeneralSectionAsync(LodasExportDto lodasExport, CsvWriter csvWriter)
    {
        CheckUtils.EnsureNotNull(lodasExport, csvWriter);

        var generalSectionData = new SectionData("Allgemein");
        generalSectionData.Keys.AddKey("Ziel", "LODAS");
        generalSectionData.Keys.AddKey("Version_SST", "1.0");
        generalSectionData.Keys.AddKey("BeraterNr", lodasExport.LodasConfiguration.TaxConsultantNumber.ToString());
        generalSectionData.Keys.AddKey("MandantenNr", lodasExport.LodasConfiguration.ClientNumber.ToString());
        // The header section becomes lines such as "Ziel=LODAS" under "[Allgemein]". An extra
        // empty record after it separates it from the next section.
        WriteIniSection(generalSectionData, csvWriter);

        await csvWriter.NextRecordAsync();
    }

    private async Task WriteContentDescriptionSectionAsync(CsvWriter csvWriter)
    {
        CheckUtils.EnsureNotNull(csvWriter);

        // The section is created with no keys, so only its "[Satzbeschreibung]" header is written.
        // The description lines follow as raw text.
        var contentDescriptionSectionData = new SectionData("Satzbeschreibung");
        WriteIniSection(contentDescriptionSectionData, csvWriter);

        // Passing false disables quoting, so the embedded semicolons stay real field separators.
        // The field order after the ID (period, wage type, staff number, hours) must match the
        // column order in ExportFileEntryForTimeSpanWageTypeMap.
        csvWriter.WriteField(
            "1;u_lod_bwd_buchung_stunden;abrechnung_zeitraum#bwd;la_eigene#bwd;pnr#bwd;stunden#bwd;",
            false);
        await csvWriter.NextRecordAsync();

        csvWriter.WriteField(
            "2;u_lod_bwd_buchung_tage;abrechnung_zeitraum#bwd;la_eigene#bwd;pnr#bwd;tage#bwd;",
            false);
        await csvWriter.NextRecordAsync();

        // Descriptions 3 and 4 end after the staff number because deletion rows carry no amount.
        csvWriter.WriteField(
            "3;u_lod_bwd_buchung_stunden;abrechnung_zeitraum#bwd;la_eigene#bwd;pnr#bwd;",
            false);
        await csvWriter.NextRecordAsync();

        csvWriter.WriteField(
            "4;u_lod_bwd_buchung_tage;abrechnung_zeitraum#bwd;la_eigene#bwd;pnr#bwd;",
            false);
        await csvWriter.NextRecordAsync();

        // The second NextRecordAsync produces an empty line between this section and the deletion
        // section.
        await csvWriter.NextRecordAsync();
    }

    private async Task WriteDeletionSectionAsync(LodasExportDto lodasExport, CsvWriter csvWriter)
    {
        CheckUtils.EnsureNotNull(lodasExport, csvWriter);

        var deletionSectionData = new SectionData("Entfernen");
        WriteIniSection(deletionSectionData, csvWriter);

        // Every row uses the first day of the calculation month as its period, which DateConverter
        // formats as "01.MM.yyyy".
        var evaluatedMonthAsdate = GetDateRepresentingMonth(lodasExport.CalculationMonth);

        var evaluationDefinition = lodasExport.CalculationResult.MonthlyCapturingDefinition;

        // Each staff member gets hour-based deletions followed by day-based deletions. Both cover
        // exactly the wage types that have an evaluation for that staff member.
        foreach (var calculatedStaff in evaluationDefinition.Staff)
        {
            await WriteDeletionEntriesForTimeSpanWageTypesOfStaffAsync(lodasExport, csvWriter, evaluatedMonthAsdate,
                calculatedStaff);
            await WriteDeletionEntriesForDayWageTypesOfStaffAsync(lodasExport, csvWriter, evaluatedMonthAsdate,
                calculatedStaff);
        }

        await csvWriter.NextRecordAsync();
    }

    private async Task WriteTransactionDataSectionAsync(LodasExportDto lodasExport, CsvWriter csvWriter)
    {
        CheckUtils.EnsureNotNull(lodasExport, csvWriter);

        var transactionDataSectionData = new SectionData("Bewegungsdaten");
        WriteIniSection(transactionDataSectionData, csvWriter);

        var evaluatedMonthAsdate = GetDateRepresentingMonth(lodasExport.CalculationMonth);

        var evaluationDefinition = lodasExport.CalculationResult.MonthlyCapturingDefinition;

        // For each staff member, hour rows come before day rows, in the same order the deletion
        // section uses.
        foreach (var calculatedStaff in evaluationDefinition.Staff)
        {
            await WriteTimeSpanWageTypesOfStaffAsync(lodasExport, csvWriter, evaluatedMonthAsdate, calculatedStaff);
            await WriteDayWageTypesOfStaffAsync(lodasExport, csvWriter, evaluatedMonthAsdate, calculatedStaff);
        }

        await csvWriter.NextRecordAsync();
    }

    private static async Task WriteDayWageTypesOfStaffAsync(LodasExportDto lodasExport, CsvWriter csvWriter,
        Date evaluatedMonthAsdate, CalculatedMonthlyCapturingDefinitionOfStaffDto calculatedStaff)
    {
        var exportFileEntriesForExtractionToFile = new List<ExportFileEntryForDayWageType>();

        // Single throws if no staff entry or more than one has the calculated StaffId, which
        // aborts the whole export.
        var staffCalculationInformation = lodasExport.Staff.Single(x => x.Id == calculatedStaff.StaffId);

        // Rows follow the enumeration order of the dictionary keys. A staff member with no day
        // evaluations writes nothing here.
        foreach (var wageTypeId in calculatedStaff.DayWageTypeEvaluation.Keys)
        {
            // Every evaluated wage type must appear exactly once in lodasExport.WageTypes,
            // otherwise Single throws.
            var lodasWageType = lodasExport.WageTypes.Single(x => x.Id == wageTypeId);

            var dayAppraisal = calculatedStaff.DayWageTypeEvaluation[wageTypeId];

            var exportFileEntry = new ExportFileEntryForDayWageType
            {
                EvaluatedMonth = evaluatedMonthAsdate,
                ExternalStaffNumber = int.Parse(staffCalculationInformation.StaffNumberForExport),
                WageTypeExternalId = lodasWageType.ExternalId,
                DayAppraisal = dayAppraisal
            };

            exportFileEntriesForExtractionToFile.Add(exportFileEntry);
        }

        foreach (var exportFileEntry in exportFileEntriesForExtractionToFile)
        {
            // WriteRecord picks ExportFileEntryForDayWageTypeMap from the runtime type.
            // NextRecordAsync then ends the line.
            csvWriter.WriteRecord(exportFileEntry);
            await csvWriter.NextRecordAsync();
        }
    }

    private static async Task WriteTimeSpanWageTypesOfStaffAsync(LodasExportDto lodasExport, CsvWriter csvWriter,
        Date evaluatedMonthAsdate, CalculatedMonthlyCapturingDefinitionOfStaffDto calculatedStaff)
    {
        var exportFileEntriesForExtractionToFile = new List<ExportFileEntryForTimeSpanWageType>();

        var staffCalculationInformation = lodasExport.Staff.Single(x => x.Id == calculatedStaff.StaffId);

        foreach (var wageTypeId in calculatedStaff.TimeSpanWageTypeEvaluation.Keys)
        {
            var lodasWageType = lodasExport.WageTypes.Single(x => x.Id == wageTypeId);

            var timeSpanAppraisal = calculatedStaff.TimeSpanWageTypeEvaluation[wageTypeId];

            var exportFileEntry = new ExportFileEntryForTimeSpanWageType
            {
                EvaluatedMonth = evaluatedMonthAsdate,
                ExternalStaffNumber = int.Parse(staffCalculationInformation.StaffNumberForExport),
                WageTypeExternalId = lodasWageType.ExternalId,
                TimeSpanAppraisal = Math.Round(timeSpanAppraisal.TotalHours, 2, MidpointRounding.AwayFromZero)
            };

            exportFileEntriesForExtractionToFile.Add(exportFileEntry);
        }

        foreach (var exportFileEntry in exportFileEntriesForExtractionToFile)
        {
            csvWriter.WriteRecord(exportFileEntry);
            await csvWriter.NextRecordAsync();
        }
    }

    private static async Task WriteDeletionEntriesForTimeSpanWageTypesOfStaffAsync(LodasExportDto lodasExport,
        CsvWriter csvWriter,
        Date evaluatedMonthAsdate, CalculatedMonthlyCapturingDefinitionOfStaffDto calculatedStaff)
    {
        var exportFileEntriesForSectionForDeletion = new List<ExportFileEntryForDeletingWageTypes>();

        var correspondingEvaluatedStaff = lodasExport.Staff.Single(x => x.Id == calculatedStaff.StaffId);

        foreach (var wageTypeId in calculatedStaff.TimeSpanWageTypeEvaluation.Keys)
        {
            var lodasWageType = lodasExport.WageTypes.Single(x => x.Id == wageTypeId);

            // Passing false gives description ID 3, the hour-based deletion layout.
            var exportFileEntry = new ExportFileEntryForDeletingWageTypes(false)
            {
                EvaluatedMonth = evaluatedMonthAsdate,
                ExternalStaffNumber = int.Parse(correspondingEvaluatedStaff.StaffNumberForExport),
                WageTypeExternalId = lodasWageType.ExternalId
            };

            exportFileEntriesForSectionForDeletion.Add(exportFileEntry);
        }

        foreach (var exportFileEntry in exportFileEntriesForSectionForDeletion)
        {
            csvWriter.WriteRecord(exportFileEntry);
            await csvWriter.NextRecordAsync();
        }
    }

    private static async Task WriteDeletionEntriesForDayWageTypesOfStaffAsync(LodasExportDto lodasExport,
        CsvWriter csvWriter,
        Date evaluatedMonthAsdate, CalculatedMonthlyCapturingDefinitionOfStaffDto calculatedStaff)
    {
        var exportFileEntriesForSectionForDeletion = new List<ExportFileEntryForDeletingWageTypes>();

        var correspondingEvaluatedStaff = lodasExport.Staff.Single(x => x.Id == calculatedStaff.StaffId);

        foreach (var wageTypeId in calculatedStaff.DayWageTypeEvaluation.Keys)
        {
            var lodasWageType = lodasExport.WageTypes.Single(x => x.Id == wageTypeId);

            // Passing true gives description ID 4, the day-based deletion layout.
            var exportFileEntry = new ExportFileEntryForDeletingWageTypes(true)
            {
                EvaluatedMonth = evaluatedMonthAsdate,
                ExternalStaffNumber = int.Parse(correspondingEvaluatedStaff.StaffNumberForExport),
                WageTypeExternalId = lodasWageType.ExternalId
            };

            exportFileEntriesForSectionForDeletion.Add(exportFileEntry);
        }

        foreach (var exportFileEntry in exportFileEntriesForSectionForDeletion)
        {
            csvWriter.WriteRecord(exportFileEntry);
            await csvWriter.NextRecordAsync();
        }
    }

    private static Date GetDateRepresentingMonth(CalculationMonthDto month)
    {
        // Casts the month enum to its numeric value, which assumes the enum values are calendar
        // month numbers 1–12.
        return new Date(month.Year, (int)month.YearMonth, 1);
    }

    private static void WriteIniSection(SectionData sectionData, CsvWriter csvWriter)
    {
        var iniDataToWrite = new IniData();
        iniDataToWrite.Sections.Add(sectionData);
        // An empty spacer writes entries as "key=value" without spaces around the equals sign.
        iniDataToWrite.Configuration.AssigmentSpacer = string.Empty;

        // Writes the section directly to the StreamWriter beneath the CsvWriter, bypassing CSV
        // quoting and delimiters. The cast fails with an InvalidCastException if the CsvWriter
        // wraps any other TextWriter type.
        new FileIniDataParser().WriteData((StreamWriter)csvWriter.Context.Writer, iniDataToWrite);
    }

    #region == <<inner types>> ======================================

    /// <summary>
    /// Uses CsvHelper Index attributes to place the description ID at column 0 and the month at
    /// column 1.
    /// </summary>
    private abstract class ExportFileEntry
    {
        protected ExportFileEntry()
        {
        }

        [Index(0)] public int EntryDescriptionId { get; set; }

        [Index(1)] public Date EvaluatedMonth { get; set; }
    }

    /// <summary>
    /// One hour-based transaction row. The ID is fixed to 1 by the constructor, and the other
    /// properties are set by the caller.
    /// </summary>
    private class ExportFileEntryForTimeSpanWageType
    {
        public ExportFileEntryForTimeSpanWageType()
        {
            // The ID is assigned here so callers never need to set it, and every row of this type
            // refers to description 1.
            EntryDescriptionId = exportFileEntryDescriptionIdForTimeSpanWageTypes;
        }

        public int EntryDescriptionId { get; set; }

        public Date EvaluatedMonth { get; set; }

        public int WageTypeExternalId { get; set; }

        public int ExternalStaffNumber { get; set; }

        public double TimeSpanAppraisal { get; set; }
    }

    private class ExportFileEntryForDayWageType
    {
        public ExportFileEntryForDayWageType()
        {
            EntryDescriptionId = exportFileEntryDescriptionIdForDayWageTypes;
        }

        public int EntryDescriptionId { get; set; }

        public Date EvaluatedMonth { get; set; }

        public int WageTypeExternalId { get; set; }

        public int ExternalStaffNumber { get; set; }

        public double DayAppraisal { get; set; }
    }

    /// <summary>
    /// One deletion row. The constructor flag picks between the two deletion descriptions, 3 and 4.
    /// </summary>
    private class ExportFileEntryForDeletingWageTypes
    {
        public ExportFileEntryForDeletingWageTypes(bool dayWageType)
        {
            if (dayWageType)
            {
                EntryDescriptionId = exportFileEntryDescriptionIdForDeletingDayWageTypes;
            }
            else
            {
                EntryDescriptionId = exportFileEntryDescriptionIdForDeletingTimeSpanWageTypes;
            }
        }

        public int EntryDescriptionId { get; set; }

        public Date EvaluatedMonth { get; set; }

        public int WageTypeExternalId { get; set; }

        public int ExternalStaffNumber { get; set; }
    }

    private class ExportFileEntryForTimeSpanWageTypeMap : ClassMap<ExportFileEntryForTimeSpanWageType>
    {
        public ExportFileEntryForTimeSpanWageTypeMap()
        {
            Map(m => m.EntryDescriptionId);
            Map(m => m.EvaluatedMonth)
                .TypeConverter<DateConverter>();
            Map(m => m.WageTypeExternalId);
            Map(m => m.ExternalStaffNumber);
            Map(m => m.TimeSpanAppraisal);
        }
    }

    private class ExportFileEntryForDayWageTypeMap : ClassMap<ExportFileEntryForDayWageType>
    {
        public ExportFileEntryForDayWageTypeMap()
        {
            Map(m => m.EntryDescriptionId);
            Map(m => m.EvaluatedMonth)
                .TypeConverter<DateConverter>();
            Map(m => m.WageTypeExternalId);
            Map(m => m.ExternalStaffNumber);
            Map(m => m.DayAppraisal);
        }
    }

    private class ExportFileEntryForDeletingWageTypesMap : ClassMap<ExportFileEntryForDeletingWageTypes>
    {
        public ExportFileEntryForDeletingWageTypesMap()
        {
            Map(m => m.EntryDescriptionId);
            Map(m => m.EvaluatedMonth)
                .TypeConverter<DateConverter>();
            Map(m => m.WageTypeExternalId);
            Map(m => m.ExternalStaffNumber);
        }
    }

    private class DateConverter : DefaultTypeConverter
    {
        /// <summary>
        /// Used only when reading. It parses with DateTime.Parse under the current culture and
        /// throws on text it cannot parse.
        /// </summary>
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            return new Date(DateTime.Parse(text));
        }

        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            var dateToGetValuesFrom = (Date)value;

            // Day and month are zero-padded to two digits and the year is written unpadded, so day
            // 5 of month 3 gives "05.03." followed by the year.
            return $"{dateToGetValuesFrom.Day:00}.{dateToGetValuesFrom.Month:00}.{dateToGetValuesFrom.Year}";
        }
    }

    #endregion
}
