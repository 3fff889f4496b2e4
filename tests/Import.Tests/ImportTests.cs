/*
 * Builds a CalveMex 5 export in memory (staff CSV plus XML schedules, leave, time account and
 * bookings) and zips it under "export/". Each test either runs it through the container's import
 * into the SQLite database the fixture creates, or through the converter alone without a database.
 * All dates are relative to StartMonth, the month before today, so the data moves with the run
 * date. The converter tests change one file of the export to reach a single error or warning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCore.Import.Conversion;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import.Conversion;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert;
using SqlServer.Sqlite;
using Xunit;

namespace Import.Tests
{
	/// <summary>The database the program creates at its start, in a temporary folder.</summary>
	public sealed class ImportFixture : IDisposable
	{
		/// <summary>
		/// A new GUID per fixture instance keeps each run's database in its own temporary folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Import.Tests." + Guid.NewGuid().ToString("N"));

		public ImportFixture()
		{
			Directory.CreateDirectory(folder);
			// Connection strings expand |DataDirectory| from this AppDomain value, so it has to be
			// set before the database is created.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
		}

		/// <summary>
		/// Deletes recursively, together with the database files.
		/// </summary>
		public void Dispose() => Directory.Delete(folder, true);
	}

	/// <summary>The import of an export of CalveMex 5 (a ZIP archive of its files) with the converter of the program's container.</summary>
	public class ImportTests : IClassFixture<ImportFixture>
	{
		/// <summary>
		/// Static, so it is computed once per run; file names, booking stamps and expected values
		/// all derive from it.
		/// </summary>
		private static readonly Month StartMonth = new Month(DateTime.Today.AddMonths(-1));

		/// <summary>
		/// Offsets from the first day of the start month in the sortable "s" format: Stamp(2, 16.5)
		/// is the third day at 16:30:00.
		/// </summary>
		private static string Stamp(int days, double hours) => StartMonth.FirstDayStart.AddDays(days).AddHours(hours).ToString("s");

		/// <summary>
		/// Values are inserted without XML escaping: Row(("nr", 1)) gives
		/// &lt;row&gt;&lt;nr&gt;1&lt;/nr&gt;&lt;/row&gt;.
		/// </summary>
		private static string Row(params (string Column, object Value)[] columns) => "<row>" + string.Concat(columns.Select(c => $"<{c.Column}>{c.Value}</{c.Column}>")) + "</row>";

		/// <summary>A TM5 daily work schedule: all times hhmm, unset ones 0000; the columns given replace the defaults.</summary>
		private static string Day(params (string Column, object Value)[] columns)
		{
			// Numeric columns default to "0" and time columns to "0000"; a given column overwrites
			// its default or adds a new one.
			var row = "nr name zeitart p1_typ p2_typ p3_typ rndg_g_ab rndg_g_bis rndg_g_typ rndg_k_ab rndg_k_bis rndg_k_typ ndata1".Split(' ').ToDictionary(c => c, c => (object)"0");
			foreach (var c in "p1_von p2_von p3_von p1_bis p2_bis p3_bis ke_von_1 ke_bis_1 gl_von_1 gl_bis_1 bu_von_1 bu_bis_1 p1_len p2_len p3_len rndg_g_val rndg_k_val geht_fehl1 cdata1 sollzeit".Split(' '))
			{
				row[c] = "0000";
			}
			foreach (var (column, value) in columns)
			{
				row[column] = value;
			}
			return Row(row.Select(c => (c.Key, c.Value)).ToArray());
		}

		/// <summary>
		/// Erika (1) and Max (2); a flexitime working day (booking 6-20, flexitime 7-19, core 9-15, fixed break 12:00-12:30, 30
		/// minutes after 6 hours) Monday to Friday, a day off on Saturday, none on Sunday; 30 days of leave and 12.5 hours on the
		/// time account of Erika; her pair of the 3rd day, one going before it comes, one before the start month, and a pair of
		/// the unknown staff number 9.
		/// </summary>
		private static Dictionary<string, string> Export() => new Dictionary<string, string>
		{
			["PERS.csv"] = "\uFEFFPersNr;Kartennr;Anrede;Name;Vorname;Strasse;Plz;Wohnort;Region;Telefon;Mobil;Fax;Email;GebDat;Antritt;Austritt;Famstand;Anzkinder;Religion;BankIban;BankBic;BankInstitutName;BankKontoinhaber;Krankenkas;Versichnr;Taetigkeit;Ausbildung;Staatsan;Vertragart\n"
			               + "1;4711;Frau;Muster;Erika;Hauptstr. 1;12345;Musterstadt;Bayern;0123;0170;;erika@example.org;01.02.1980;01.01.2015;;verh.;2;rk;DE00;BIC;Bank;Erika Muster;AOK;A1;Buchhaltung;Kauffrau;deutsch;1\n"
			               + "2;;Herr;Muster;Max" + new string(';', 24) + "4\n",
			["ZM_TAG.xml"] = "<dailyWorkSchedule>" + Day(("nr", 1), ("name", "Arbeitstag"), ("zeitart", 2), ("sollzeit", "0800"), ("bu_von_1", "0600"), ("bu_bis_1", "2000"), ("gl_von_1", "0700"), ("gl_bis_1", "1900"),
			                                                 ("ke_von_1", "0900"), ("ke_bis_1", "1500"), ("p1_typ", 1), ("p1_von", "1200"), ("p1_bis", "1230"), ("p2_typ", 3), ("p2_von", "0600"), ("p2_len", "0030"))
			                 + Day(("nr", 2), ("name", "Frei"), ("zeitart", 1)) + "</dailyWorkSchedule>",
			["ZM_WO.xml"] = "<weeklyWorkSchedule>" + Row(("nr", 1), ("name", "Vollzeit"), ("mo", 1), ("di", 1), ("mi", 1), ("do", 1), ("fr", 1), ("sakurz", 2), ("so", 0), ("max_ueber", 1000), ("max_fehl", 0), ("wegezeit", 0)) + "</weeklyWorkSchedule>",
			["TM_Data.xml"] = "<TM_Data><WeeklyWorkSchedule><Options roundInwardsToFlexiTime=\"true\" subtractBreaksAutomatically=\"true\" /></WeeklyWorkSchedule></TM_Data>",
			[$"UR_{StartMonth.Year % 100:00}.xml"] = "<staffLeave>" + Row(new[] { ("pers_nr", (object)1), ("anspruch", 30), ("data1", 2), ("data2", 0), ("urlaub_ausbezahlt", 0), ("rest", 0) }
			                                                          .Concat(Enumerable.Range(1, 12).Select(month => ($"ist{month}", (object)0))).ToArray()) + "</staffLeave>",
			[$"Tm5.ZE_{StartMonth.FirstDayStart:MM_yy}.xml"] = "<timeAccount>" + Row(("pers_nr", 1), ("data1", "12.5")) + "</timeAccount>",
			["BU.xml"] = "<timeBooking>" + Row(("pers_nr", 1), ("kommt", Stamp(2, 8)), ("geht", Stamp(2, 16.5)), ("art", 0)) + Row(("pers_nr", 1), ("kommt", Stamp(3, 8)), ("geht", Stamp(3, 7)), ("art", 0))
			             + Row(("pers_nr", 1), ("kommt", Stamp(-3, 8)), ("geht", Stamp(-3, 9)), ("art", 0)) + Row(("pers_nr", 9), ("kommt", Stamp(2, 8)), ("geht", Stamp(2, 9)), ("art", 0)) + "</timeBooking>"
		};

		/// <summary>
		/// Entries are written as UTF-8 without a BOM, so PERS.csv keeps only the BOM in its own
		/// string.
		/// </summary>
		private static Stream Zip(Dictionary<string, string> files)
		{
			var stream = new MemoryStream();
			// leaveOpen is true because disposing the archive writes its directory into the
			// stream, which must then stay readable.
			using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				foreach (var file in files)
				{
					using (var writer = new StreamWriter(archive.CreateEntry("export/" + file.Key).Open(), new UTF8Encoding(false)))
					{
						writer.Write(file.Value);
					}
				}
			}
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Every data kind is switched on, and each read of the property builds a new settings
		/// object.
		/// </summary>
		private static ImportSettingsDto AllOn => new ImportSettingsDto { StartMonth = StartMonth, IsImportingStaffMasterData = true, IsImportingContractData = true, IsImportingLeaveData = true, IsImportingTimeAccountData = true, IsImportingTimeBookingData = true };

		/// <summary>
		/// Runs only the converter, without a database, and casts to the CalveMex 5 result to reach
		/// its error and partial-conversion details.
		/// </summary>
		private static CalveMex5ExportFileConversionResultDto Convert(Stream export) => (CalveMex5ExportFileConversionResultDto)new CalveMex5ExportFileConverterCore().ConvertExportFile(export, AllOn.ToExportFileConversionSettingsDto());

		[Fact]
		public void ImportWithConversionBringsTheExportIntoTheDatabase()
		{
			using (var resolver = DependencyResolving.GetResolver())
			{
				// .Result blocks until the whole conversion and import have finished.
				var result = resolver.Resolve<IImportWithConversionCore>().ImportAsync(Zip(Export()), AllOn, resolver.Resolve<IExportFileConverterCore>(), 1).Result;

				// The pair of staff number 9, who is not in PERS.csv, is the one counted as
				// unknown staff.
				Assert.Equal(1, ((CalveMex5ExportFileConversionResultDto)result.ConversionResult).Errors.AmountOfNonImportableTimeBookingPairsOfUnknownStaff);
				Assert.Equal(ImportValidityType.Successful, result.ImportResult.Validity);
				var staffCore = resolver.Resolve<IStaffCore>();
				var erika = staffCore.GetStaffByStaffNumberAsync(1).Result;
				// Erika's card number 4711 becomes her identification token.
				Assert.Equal(("Erika", (long?)4711), (erika.Forename, erika.IdentificationToken));
				Assert.Equal("Max", staffCore.GetStaffByStaffNumberAsync(2).Result.Forename);
				var week = resolver.Resolve<IWeeklyWorkScheduleCore>().GetWeeklyWorkSchedulesAsync().Result.Single();
				Assert.Equal(("Vollzeit", "Arbeitstag", "Frei"), (week.Name, week.MondayWorkSchedule.Name, week.SaturdayWorkSchedule.Name));
				// "so" is 0, so Sunday gets no schedule, while "sakurz" 2 maps Saturday to "Frei".
				Assert.Null(week.SundayWorkSchedule);
				// The contract is named after the weekly schedule and points to it.
				Assert.Equal(week.Id, resolver.Resolve<IContractCore>().GetContractsAsync().Result.Single(contract => contract.Name == "Vollzeit").WeeklyWorkScheduleId);
				Assert.Equal(30.0, resolver.Resolve<ILeaveCore>().GetStaffLeaveInformationAsync(erika.Id, new Eq3Year(StartMonth.Year)).Result.StaffLeaveEntitlement.BasicLeaveEntitlement);
				// The 12.5 of the time account file becomes a fixed balance on the first day of
				// the start month.
				Assert.Equal(TimeSpan.FromHours(12.5), resolver.Resolve<ITimeAccountCorrectionCore>().GetFixedTimeAccountCorrectionOnDateAsync(erika.Id, new Date(StartMonth.FirstDayStart)).Result.FixedBalance);
				var bookings = resolver.Resolve<IGetTimeBookingCore>().GetTimeBookingsAsync(staffIds: new[] { erika.Id }).Result.OrderBy(booking => booking.RelevantTimestamp);
				// Only the day-2 pair arrives: the day-3 pair goes before it comes, and the day -3
				// pair lies before the start month.
				Assert.Equal(new[] { (BookingType.Come, Stamp(2, 8)), (BookingType.Go, Stamp(2, 16.5)) }, bookings.Select(booking => (booking.BookingType, booking.RelevantTimestamp.LocalDateTime.ToString("s"))));
			}
		}

		[Fact]
		public void ALeaveFileOfTheNextYearWithoutRowsIsIgnored()
		{
			var export = Export();
			export[$"UR_{(StartMonth.Year + 1) % 100:00}.xml"] = "<staffLeave></staffLeave>";

			// The empty leave file of the next year adds no entry, so Erika's 30 days stay the
			// only one.
			Assert.Equal(30.0, Convert(Zip(export)).ImportData.StaffLeave.Single().BasicLeaveEntitlement);
		}

		[Fact]
		public void ConversionReportsWhatTheProgramCannotTakeOver()
		{
			var result = Convert(Zip(Export()));

			var pairs = result.Errors.StaffWithNonImportableTimeBookingPairs.Single();
			// Erika has three rows in BU.xml, but only two are counted as pairs, and one of them
			// cannot be imported.
			Assert.Equal((1L, 1, 2), (pairs.Staff.StaffNumber, pairs.AmountOfNonImportableTimeBookingPairs, pairs.AmountOfAllTimeBookingPairs));
			Assert.Equal(new[] { PartiallyConvertableDailyWorkScheduleType.OptionRoundInwardsToFlexiTime }, result.PartialConvertable.DailyWorkSchedules.Single().Reasons.ToArray());
			// The weekly schedule is partial both for its max_ueber of 1000 and because its daily
			// schedule is partial.
			Assert.Equal(new[] { PartiallyConvertableWeeklyWorkScheduleType.WithMaximumPositiveBalance, PartiallyConvertableWeeklyWorkScheduleType.AnyDailyWorkScheduleIsPartiallyConvertable },
			             result.PartialConvertable.WeeklyWorkSchedules.Single().Reasons.ToArray());
			var day = result.ImportData.WeeklyWorkSchedules.Single().DailyWorkSchedules.First();
			// p1 of the working day becomes one fixed break, and p2 one forced break that depends
			// on working hours.
			Assert.Equal((1, 1, true), (day.DefinedFixedBreaks.Count(), day.DefinedWorkingHoursDependingBreaks.Count(), day.DefinedWorkingHoursDependingBreaks.Single().IsForced));
			// The result is Failed, although import data was produced.
			Assert.Equal(ConversionValidityType.Failed, result.Validity);
		}

		[Fact]
		public void WithoutTheGlobalParametersOrAnArchiveTheConversionFails()
		{
			var export = Export();
			export.Remove("TM_Data.xml");
			// Without TM_Data.xml the global program parameters are reported as unavailable.
			Assert.False(Convert(Zip(export)).Errors.AreGlobalProgramParametersAvailable);

			var notAnArchive = Convert(new MemoryStream(Encoding.UTF8.GetBytes("PersNr;Name")));
			// Bytes that are not a ZIP give Failed, a single InvalidFile staff error and no staff
			// data.
			Assert.Equal((ConversionValidityType.Failed, NonImportableCalveMex5StaffErrorType.InvalidFile, null), (notAnArchive.Validity, notAnArchive.Errors.NonImportableStaff.Single().ErrorType, notAnArchive.ImportData.Staff));
		}

		[Fact]
		public void AWeekNamingAnUnknownDayIsNotConverted()
		{
			var export = Export();
			// Sunday now names daily schedule 7, which the export does not define.
			export["ZM_WO.xml"] = export["ZM_WO.xml"].Replace("<so>0</so>", "<so>7</so>");
			var result = Convert(Zip(export));

			Assert.Equal(NonImportableCalveMex5WeeklyWorkScheduleErrorType.Unknown, result.Errors.NonImportableCalveMex5WeeklyWorkSchedules.Single().ErrorType);
			// The week is reported as Unknown and left out of the import data.
			Assert.Empty(result.ImportData.WeeklyWorkSchedules);
		}
	}
}
