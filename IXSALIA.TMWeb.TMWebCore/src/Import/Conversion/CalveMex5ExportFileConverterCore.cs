/*
 * Turns a ZIP export into import data and into reports of what could not be imported or only
 * partly converted. ConvertExportFile holds a static lock for the whole run, clears files left by
 * earlier runs, extracts every archive entry into the temporary folder under its bare file name,
 * and then runs the enabled converters in a fixed order. Staff runs first because the leave, time
 * account and time booking steps check staff numbers against its list; when staff is not converted
 * that list stays null and every number is accepted. Daily work schedules are read before weekly
 * ones, which refer to them by number. Most faults in single rows or schedules are caught and
 * reported rather than thrown, and the extracted files are deleted in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import.Conversion;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Import.Conversion
{
	/// <summary>
	/// Converts the export of the predecessor program (CalveMex 5) into import data. The stream is a ZIP archive of its
	/// export files: PERS.csv (staff, semicolon-separated, header line, UTF-8, columns in <see cref="StaffCsvColumnType"/>
	/// order, dates dd.MM.yyyy), ZM_TAG.xml and ZM_WO.xml (daily and weekly work schedules), TM_Data.xml (global options),
	/// UR_yy.xml (leave), Tm5.ZE_MM_yy.xml (time account) and BU.xml (time bookings: rows with pers_nr, kommt, geht as XML
	/// dateTime in local time, art as <see cref="Calvemex5BookingType"/>). The readers of the model work on fixed file names
	/// in the temporary folder with static caches, so one conversion runs at a time.
	/// </summary>
	public class CalveMex5ExportFileConverterCore : IExportFileConverterCore
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMex5ExportFileConverterCore>();

		/// <summary>
		/// Static, so it serialises conversions across all instances; the temporary files and the
		/// readers' caches are shared by every run.
		/// </summary>
		private static readonly object conversionLocker = new object();

		private const string StaffCsvFileName = "PERS.csv";

		private const string TimeBookingXmlFileName = "BU.xml";

		/// <summary>
		/// Attached to every converted fixed time account correction and to every one that is
		/// reported as non-importable.
		/// </summary>
		private const string TimeAccountCorrectionComment = "Übertrag CalveMex 5";

		/// <summary>
		/// Maps a source booking type to the booking made at the come timestamp and the booking
		/// made at the go timestamp; null means that side yields no booking. Types missing here
		/// make the pair non-importable. For example, an official absence pair becomes an
		/// OfficialAbsence booking at its come time and a Go booking at its go time.
		/// </summary>
		private static readonly IDictionary<Calvemex5BookingType, (BookingType? AtCome, BookingType? AtGo)> bookingTypesOfPairs =
			new Dictionary<Calvemex5BookingType, (BookingType? AtCome, BookingType? AtGo)> {
				{ Calvemex5BookingType.Normal, (BookingType.Come, BookingType.Go) },
				{ Calvemex5BookingType.OfficialAbsence, (BookingType.OfficialAbsence, BookingType.Go) },
				{ Calvemex5BookingType.Come, (BookingType.Come, null) },
				{ Calvemex5BookingType.Go, (null, BookingType.Go) }
			};

		/// <summary>
		/// Returns the filled result for a readable archive. A stream that is not a ZIP archive
		/// gives a result with only an InvalidFile staff error. Other exceptions pass through to
		/// the caller after the cleanup has run.
		/// </summary>
		public ExportFileConversionResultDto ConvertExportFile(Stream exportFileAsStream, ExportFileConversionSettingsDto conversionSettings) {
			CheckUtils.EnsureNotNull(exportFileAsStream, conversionSettings);

			// ImportData is created before any step runs, so each converter only has to assign its
			// own properties; properties of disabled steps keep their defaults.
			var result = new CalveMex5ExportFileConversionResultDto { ImportData = new ImportDataDto() };
			lock (conversionLocker) {
				// Deleting first also resets the static caches of an earlier run.
				DeleteExportFiles(Enumerable.Empty<string>());
				// Filled while extracting, so the finally block also deletes the files written
				// before a failure part way through the archive.
				var extractedFiles = new List<string>();
				try {
					try {
						// Only InvalidDataException is handled here. The early return below still
						// runs the finally block.
						ExtractArchive(exportFileAsStream, extractedFiles);
					} catch (InvalidDataException e) {
						logger.Error("export file is not a zip archive", e);
						result.Errors.NonImportableStaff = new[] { new NonImportableCalveMex5StaffDto { ErrorType = NonImportableCalveMex5StaffErrorType.InvalidFile } };
						return result;
					}

					// Selects the year and month of the leave and time account files to read.
					var firstDayOfStartMonth = new Date(conversionSettings.StartMonth.FirstDayStart);
					// Null, not empty, when staff is not converted. IsStaffKnown accepts any staff
					// number for null but rejects every number for an empty list.
					IList<ImportStaffDto> staff = null;
					if (conversionSettings.IsConvertingStaffMasterData) {
						staff = ConvertStaff(result.Errors);
						result.ImportData.Staff = staff;
					}
					// Must follow staff, and leave, time account and bookings must follow it in
					// turn, because they read the staff list built above.
					if (conversionSettings.IsConvertingContractData) {
						ConvertSchedulesAndContracts(conversionSettings, result);
					}
					if (conversionSettings.IsConvertingLeaveData) {
						ConvertLeave(firstDayOfStartMonth, staff, result);
					}
					if (conversionSettings.IsConvertingTimeAccountData) {
						ConvertTimeAccount(firstDayOfStartMonth, staff, result);
					}
					if (conversionSettings.IsConvertingTimeBookingData) {
						// Takes the month itself because bookings are filtered by comparing their
						// timestamps with the month's first day start.
						ConvertTimeBookings(conversionSettings.StartMonth, staff, result);
					}
					return result;
				} finally {
					DeleteExportFiles(extractedFiles);
				}
			}
		}

		/// <summary>
		/// The archive is opened with leaveOpen true, so the caller's stream stays open after
		/// extraction.
		/// </summary>
		private static void ExtractArchive(Stream exportFileAsStream, IList<string> extractedFiles) {
			using (var archive = new ZipArchive(exportFileAsStream, ZipArchiveMode.Read, true)) {
				// Entries with an empty Name are folder entries and are skipped.
				foreach (var entry in archive.Entries.Where(entry => !string.IsNullOrEmpty(entry.Name))) {
					// Folders inside the archive are dropped, so the readers find each file by its
					// fixed name whatever folder it sat in. An entry whose name was already
					// extracted overwrites the earlier file, because FileMode.Create truncates.
					var fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(entry.FullName));
					using (var entryStream = entry.Open())
					using (var fileStream = new FileStream(fileName, FileMode.Create)) {
						entryStream.CopyTo(fileStream);
					}
					extractedFiles.Add(fileName);
				}
			}
		}

		/// <summary>
		/// Runs before extraction with an empty list and again in the finally block with the
		/// extracted files. The model's delete calls come first, then each extracted path.
		/// </summary>
		private static void DeleteExportFiles(IEnumerable<string> extractedFiles) {
			CalveMex5Options.DeleteImportFile();
			CalveMex5DailyWorkSchedule.DeleteScheduleFile();
			CalveMex5WeeklyWorkSchedule.DeleteScheduleFile();
			CalveMex5Leave.DeleteStaffLeaveFile();
			CalveMex5TimeAccount.DeleteTimeAccountFile();
			foreach (var file in extractedFiles) {
				File.Delete(file);
			}
		}

		/// <summary>
		/// The error list is attached to errors before filling, so every entry added below shows up
		/// in the result.
		/// </summary>
		private static IList<ImportStaffDto> ConvertStaff(CalveMex5ExportFileConversionErrorsDto errors) {
			var staff = new List<ImportStaffDto>();
			var nonImportableStaff = new List<NonImportableCalveMex5StaffDto>();
			errors.NonImportableStaff = nonImportableStaff;

			var fileName = Path.Combine(Path.GetTempPath(), StaffCsvFileName);
			// A missing file returns an empty list, not null, so the leave, time account and
			// booking steps then reject every staff number.
			if (!File.Exists(fileName)) {
				logger.Error($"{StaffCsvFileName} is missing in the export file");
				nonImportableStaff.Add(new NonImportableCalveMex5StaffDto { ErrorType = NonImportableCalveMex5StaffErrorType.InvalidFile });
				return staff;
			}

			// Skip(1) drops the header line, and blank lines are ignored instead of being reported
			// as faulty rows.
			foreach (var line in File.ReadAllLines(fileName, Encoding.UTF8).Skip(1).Where(line => !string.IsNullOrWhiteSpace(line))) {
				// Splits at every semicolon and trims each field; Column later turns empty fields
				// into null.
				var columns = line.Split(';').Select(column => column.Trim()).ToArray();
				// Any exception from a row reports just that row as InternalException, and the
				// other rows go on.
				try {
					staff.Add(ToImportStaff(columns));
				} catch (Exception e) {
					logger.Warn($"staff row of {StaffCsvFileName} cannot be converted", e);
					// The TryParse result is ignored: an unparseable or missing staff number is
					// reported as 0.
					long.TryParse(Column(columns, StaffCsvColumnType.PersNr), NumberStyles.Integer, CultureInfo.InvariantCulture, out long staffNumber);
					nonImportableStaff.Add(new NonImportableCalveMex5StaffDto {
						Staff = new CalveMex5StaffDto {
							StaffNumber = staffNumber,
							Forename = Column(columns, StaffCsvColumnType.Vorname),
							Surname = Column(columns, StaffCsvColumnType.Name)
						},
						ErrorType = NonImportableCalveMex5StaffErrorType.InternalException
					});
				}
			}
			return staff;
		}

		/// <summary>
		/// Each field is read at the index given by the integer value of its column enum member.
		/// Any parse failure throws to ConvertStaff, which reports the row.
		/// </summary>
		private static ImportStaffDto ToImportStaff(string[] columns) {
			// A row with fewer fields than the column enum has members is rejected as a whole,
			// even when the missing fields are optional.
			if (columns.Length < Enum.GetValues(typeof(StaffCsvColumnType)).Length) {
				throw new FormatException($"staff row has {columns.Length} columns");
			}

			var leavingDate = DateColumn(columns, StaffCsvColumnType.Austritt);
			var salutation = Column(columns, StaffCsvColumnType.Anrede);
			// Staff with no leaving date, or with one that is today or later, is active. A missing
			// staff number makes long.Parse throw and the row is reported. Only the exact texts
			// Frau and Herr set a salutation; anything else gives default(GenderType). The leave
			// master data starts empty.
			return new ImportStaffDto {
				IsActive = !leavingDate.HasValue || leavingDate.Value >= new Date(DateTime.Today),
				MasterData = new StaffMasterDataDto {
					Common = new CommonStaffMasterDataDto {
						StaffNumber = long.Parse(Column(columns, StaffCsvColumnType.PersNr), CultureInfo.InvariantCulture),
						IdentificationToken = NumberColumn(columns, StaffCsvColumnType.Kartennr),
						Salutation = salutation == "Frau" ? GenderType.Female : salutation == "Herr" ? GenderType.Male : default,
						Forename = Column(columns, StaffCsvColumnType.Vorname),
						Surname = Column(columns, StaffCsvColumnType.Name),
						BirthDate = DateColumn(columns, StaffCsvColumnType.GebDat),
						CommencementOfWorkDate = DateColumn(columns, StaffCsvColumnType.Antritt),
						LeavingDate = leavingDate
					},
					ContactDetails = new ContactDetailsStaffMasterDataDto {
						Street = Column(columns, StaffCsvColumnType.Strasse),
						PostalCode = Column(columns, StaffCsvColumnType.Plz),
						Town = Column(columns, StaffCsvColumnType.Wohnort),
						State = Column(columns, StaffCsvColumnType.Region),
						TelephoneNumber = Column(columns, StaffCsvColumnType.Telefon),
						MobilePhoneNumber = Column(columns, StaffCsvColumnType.Mobil),
						Email = Column(columns, StaffCsvColumnType.Email)
					},
					Accounting = new AccountingStaffMasterDataDto {
						MaritalStatus = Column(columns, StaffCsvColumnType.Famstand),
						AmountOfChildren = (int?) NumberColumn(columns, StaffCsvColumnType.Anzkinder),
						ReligiousDenomination = Column(columns, StaffCsvColumnType.Religion),
						IBAN = Column(columns, StaffCsvColumnType.BankIban),
						BIC = Column(columns, StaffCsvColumnType.BankBic),
						Bank = Column(columns, StaffCsvColumnType.BankInstitutName),
						Depositor = Column(columns, StaffCsvColumnType.BankKontoinhaber),
						HealthInsuranceCompany = Column(columns, StaffCsvColumnType.Krankenkas),
						HealthInsuranceNumber = Column(columns, StaffCsvColumnType.Versichnr),
						Citizenship = Column(columns, StaffCsvColumnType.Staatsan)
					},
					Misc = new MiscStaffMasterDataDto {
						Occupation = Column(columns, StaffCsvColumnType.Taetigkeit),
						Qualification = Column(columns, StaffCsvColumnType.Ausbildung),
						ContractType = ToContractType((Calvemex5ContractType?) NumberColumn(columns, StaffCsvColumnType.Vertragart))
					},
					Leave = new LeaveStaffMasterDataDto()
				}
			};
		}

		/// <summary>
		/// The trimmed text of the column; an empty or missing column gives null.
		/// </summary>
		private static string Column(string[] columns, StaffCsvColumnType column) {
			// An index past the end of the row gives null instead of throwing.
			var text = (int) column < columns.Length ? columns[(int) column] : null;
			return string.IsNullOrEmpty(text) ? null : text;
		}

		/// <summary>
		/// Empty gives null; non-numeric text throws FormatException, which fails the whole row.
		/// </summary>
		private static long? NumberColumn(string[] columns, StaffCsvColumnType column) {
			var text = Column(columns, column);
			return text == null ? (long?) null : long.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Only the exact day.month.four-digit-year pattern with two-digit day and month is
		/// accepted; any other text throws and fails the row.
		/// </summary>
		private static Date? DateColumn(string[] columns, StaffCsvColumnType column) {
			var text = Column(columns, column);
			return text == null ? (Date?) null : new Date(DateTime.ParseExact(text, "dd.MM.yyyy", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Contract types of the same name are taken over, the apprentice years become apprentice, the others have none.
		/// </summary>
		private static ContractType? ToContractType(Calvemex5ContractType? contractType) {
			// A null value or a value not listed below falls to default and gives no contract
			// type.
			switch (contractType) {
				case Calvemex5ContractType.ApprenticeYear1:
				case Calvemex5ContractType.ApprenticeYear2:
				case Calvemex5ContractType.ApprenticeYear3:
					return ContractType.Apprentice;
				case Calvemex5ContractType.FullTime:
				case Calvemex5ContractType.PartTime:
				case Calvemex5ContractType.MarginalPartTime:
				case Calvemex5ContractType.TemporaryAssistant:
					// Maps by member name, so ContractType needs a member of the same name;
					// otherwise Enum.Parse throws ArgumentException and the staff row is reported.
					return (ContractType) Enum.Parse(typeof(ContractType), contractType.ToString());
				default:
					return null;
			}
		}

		/// <summary>
		/// TM5 has no contracts: each weekly work schedule gets a contract of the same number and name. The files do not
		/// link staff to weekly work schedules, so no contract assignments are converted.
		/// </summary>
		private static void ConvertSchedulesAndContracts(ExportFileConversionSettingsDto conversionSettings, CalveMex5ExportFileConversionResultDto result) {
			// Records whether the global options file was part of the export. The options object
			// is built whether or not the file is there.
			result.Errors.AreGlobalProgramParametersAvailable = File.Exists(Path.Combine(Path.GetTempPath(), CalveMex5Options.ExportDataXmlFileName));
			var options = new CalveMex5Options(conversionSettings);

			// Keyed by schedule number; a later schedule with the same number replaces the earlier
			// one. Schedules that throw are left out, so weekly schedules that name them are
			// rejected below.
			var dailyWorkSchedules = new Dictionary<long, ImportDailyWorkScheduleDto>();
			var partiallyConvertableDailyWorkSchedules = new List<PartiallyConvertableDailyWorkScheduleDto>();
			var nonImportableDailyWorkSchedules = new List<NonImportableCalveMex5DailyWorkScheduleDto>();
			// Read through ReadSchedules, so an unreadable file gives no schedules instead of an
			// exception.
			foreach (var tm5DailyWorkSchedule in ReadSchedules(CalveMex5DailyWorkSchedule.ReadFromFile, CalveMex5DailyWorkSchedule.XmlFileName)) {
				try {
					// Stored before the reasons are computed; an exception from
					// GetPartialConversionReasons is caught below and reports the schedule.
					dailyWorkSchedules[tm5DailyWorkSchedule.Number] = ToImportDailyWorkSchedule(tm5DailyWorkSchedule, options);
					var reasons = GetPartialConversionReasons(tm5DailyWorkSchedule, options).ToList();
					if (reasons.Any()) {
						partiallyConvertableDailyWorkSchedules.Add(new PartiallyConvertableDailyWorkScheduleDto { Name = tm5DailyWorkSchedule.Name, ExternalNumber = tm5DailyWorkSchedule.Number, Reasons = reasons });
					}
				} catch (Exception e) {
					logger.Error($"daily work schedule {tm5DailyWorkSchedule.Number} cannot be converted", e);
					nonImportableDailyWorkSchedules.Add(new NonImportableCalveMex5DailyWorkScheduleDto { Name = tm5DailyWorkSchedule.Name, ExternalNumber = tm5DailyWorkSchedule.Number, ErrorType = NonImportableCalveMex5DailyWorkScheduleErrorType.InternalException });
				}
			}

			var weeklyWorkSchedules = new List<ImportWeeklyWorkScheduleDto>();
			var contracts = new List<ImportContractDto>();
			var partiallyConvertableWeeklyWorkSchedules = new List<PartiallyConvertableWeeklyWorkScheduleDto>();
			var nonImportableWeeklyWorkSchedules = new List<NonImportableCalveMex5WeeklyWorkScheduleDto>();
			foreach (var tm5WeeklyWorkSchedule in ReadSchedules(CalveMex5WeeklyWorkSchedule.ReadFromFile, CalveMex5WeeklyWorkSchedule.XmlFileName)) {
				try {
					// Mo..So, 0 = no daily work schedule (day off)
					var dailyNumbers = tm5WeeklyWorkSchedule.GetAllDailyWorkScheduleIds().Select(number => number == 0 ? (long?) null : number).ToList();
					// A number that is not 0 and has no converted daily schedule rejects the
					// weekly schedule and its contract, with error type Unknown.
					if (dailyNumbers.Any(number => number.HasValue && !dailyWorkSchedules.ContainsKey(number.Value))) {
						logger.Error($"weekly work schedule {tm5WeeklyWorkSchedule.Number} names an unknown daily work schedule");
						nonImportableWeeklyWorkSchedules.Add(new NonImportableCalveMex5WeeklyWorkScheduleDto { Number = tm5WeeklyWorkSchedule.Number, Name = tm5WeeklyWorkSchedule.Name, ErrorType = NonImportableCalveMex5WeeklyWorkScheduleErrorType.Unknown });
						continue;
					}

					// The seven weekday slots are indexed 0 to 6; a list with fewer entries throws
					// ArgumentOutOfRangeException, which the catch below reports as
					// InternalException. DailyWorkSchedules holds each referenced schedule once,
					// in the order of first use.
					weeklyWorkSchedules.Add(new ImportWeeklyWorkScheduleDto {
						Number = tm5WeeklyWorkSchedule.Number,
						Name = tm5WeeklyWorkSchedule.Name,
						// as a new weekly work schedule of the program: working days start at midnight
						ValidityPeriodPerWeekday = new ValidityPeriodPerWeekdayDto(),
						DailyWorkSchedules = dailyNumbers.Where(number => number.HasValue).Distinct().Select(number => dailyWorkSchedules[number.Value]).ToList(),
						MondayWorkSchedule = dailyNumbers[0],
						TuesdayWorkSchedule = dailyNumbers[1],
						WednesdayWorkSchedule = dailyNumbers[2],
						ThursdayWorkSchedule = dailyNumbers[3],
						FridayWorkSchedule = dailyNumbers[4],
						SaturdayWorkSchedule = dailyNumbers[5],
						SundayWorkSchedule = dailyNumbers[6]
					});
					// Added only after the weekly schedule itself, so every contract refers to a
					// weekly schedule in the same result.
					contracts.Add(new ImportContractDto { Number = tm5WeeklyWorkSchedule.Number, Name = tm5WeeklyWorkSchedule.Name, WeeklyWorkSchedule = tm5WeeklyWorkSchedule.Number });

					// Each pair whose flag is true adds its reason. For example, a weekly schedule
					// with transit time whose Monday daily schedule is partly convertible gets two
					// reasons: WithTransitTime and AnyDailyWorkScheduleIsPartiallyConvertable.
					var reasons = new[] {
						(tm5WeeklyWorkSchedule.WithMaximumPositiveBalance, PartiallyConvertableWeeklyWorkScheduleType.WithMaximumPositiveBalance),
						(tm5WeeklyWorkSchedule.WithTransitTime, PartiallyConvertableWeeklyWorkScheduleType.WithTransitTime),
						(tm5WeeklyWorkSchedule.WithMaximumNegativeBalance, PartiallyConvertableWeeklyWorkScheduleType.WithMaximumNegativeBalance),
						(partiallyConvertableDailyWorkSchedules.Any(daily => dailyNumbers.Contains(daily.ExternalNumber)), PartiallyConvertableWeeklyWorkScheduleType.AnyDailyWorkScheduleIsPartiallyConvertable)
					}.Where(reason => reason.Item1).Select(reason => reason.Item2).ToList();
					if (reasons.Any()) {
						partiallyConvertableWeeklyWorkSchedules.Add(new PartiallyConvertableWeeklyWorkScheduleDto { Name = tm5WeeklyWorkSchedule.Name, Number = tm5WeeklyWorkSchedule.Number, Reasons = reasons });
					}
				} catch (Exception e) {
					logger.Error($"weekly work schedule {tm5WeeklyWorkSchedule.Number} cannot be converted", e);
					nonImportableWeeklyWorkSchedules.Add(new NonImportableCalveMex5WeeklyWorkScheduleDto { Number = tm5WeeklyWorkSchedule.Number, Name = tm5WeeklyWorkSchedule.Name, ErrorType = NonImportableCalveMex5WeeklyWorkScheduleErrorType.InternalException });
				}
			}

			// Assigned after both loops, so these properties are set to lists, possibly empty,
			// whenever this step runs.
			result.ImportData.WeeklyWorkSchedules = weeklyWorkSchedules;
			result.ImportData.Contracts = contracts;
			result.Errors.NonImportableCalveMex5DailyWorkSchedules = nonImportableDailyWorkSchedules;
			result.Errors.NonImportableCalveMex5WeeklyWorkSchedules = nonImportableWeeklyWorkSchedules;
			result.PartialConvertable.DailyWorkSchedules = partiallyConvertableDailyWorkSchedules;
			result.PartialConvertable.WeeklyWorkSchedules = partiallyConvertableWeeklyWorkSchedules;
		}

		/// <summary>
		/// The readers throw when their file is missing; then nothing is converted from it.
		/// </summary>
		private static IEnumerable<T> ReadSchedules<T>(Func<IEnumerable<T>> readFromFile, string fileName) {
			// ToList forces reading inside the try, so exceptions from a lazily enumerating reader
			// are caught here too.
			try {
				return readFromFile().ToList();
			} catch (Exception e) {
				logger.Error($"{fileName} cannot be read", e);
				return Enumerable.Empty<T>();
			}
		}

		private static ImportDailyWorkScheduleDto ToImportDailyWorkSchedule(CalveMex5DailyWorkSchedule tm5DailyWorkSchedule, CalveMex5Options options) {
			// A period is set only when its flag is set; otherwise it is null.
			var workingTimePeriods = new WorkingTimePeriodsConfigurationDto {
				BookingTimePeriod = tm5DailyWorkSchedule.HasBookingTimePeriod ? new WorkingTimePeriodDefinitionDto(tm5DailyWorkSchedule.BookingTimePeriodStart, tm5DailyWorkSchedule.BookingTimePeriodEnd) : null,
				FlexitimePeriod = tm5DailyWorkSchedule.HasFlexiTimePeriod ? new WorkingTimePeriodDefinitionDto(tm5DailyWorkSchedule.FlexitimePeriodStart, tm5DailyWorkSchedule.FlexitimePeriodEnd) : null,
				CoreTimePeriod = tm5DailyWorkSchedule.HasCoreTimePeriod ? new WorkingTimePeriodDefinitionDto(tm5DailyWorkSchedule.CoreTimePeriodStart, tm5DailyWorkSchedule.CoreTimePeriodEnd) : null
			};
			// WorkingTimePeriods is empty when none of the three periods is set and holds one
			// configuration otherwise. A violation setting exists only when its violation flag is
			// set; its rounding step comes from the hhmm value through ToMinutes.
			var dailyWorkSchedule = new ImportDailyWorkScheduleDto {
				Number = tm5DailyWorkSchedule.Number,
				Name = tm5DailyWorkSchedule.Name,
				IsWorkingDay = tm5DailyWorkSchedule.IsWorkingDay,
				AllocatedTime = tm5DailyWorkSchedule.AllocatedTime,
				WorkingTimePeriods = new WorkingTimePeriodsConfigurationsDto(
					workingTimePeriods.BookingTimePeriod == null && workingTimePeriods.FlexitimePeriod == null && workingTimePeriods.CoreTimePeriod == null
						? Enumerable.Empty<WorkingTimePeriodsConfigurationDto>()
						: new[] { workingTimePeriods }),
				// TM5 punishes a violation by rounding the going (flexitime) or coming (core time) booking
				ViolationSettings = new WorkingTimePeriodsViolationSettingsDto {
					FlexitimePeriodSettings = !tm5DailyWorkSchedule.HasFlexiTimePeriodViolation ? null : new FlexitimePeriodViolationSettingsDto {
						ViolationPunishmentApproach = ViolationPunishmentApproachType.Rounding,
						RoundingSettings = new RoundingSettingsDto { RoundDownToMinuteStep = ToMinutes(tm5DailyWorkSchedule.RoundingGoValue) }
					},
					CoreTimePeriodSettings = !tm5DailyWorkSchedule.HasCoreTimePeriodViolation ? null : new CoreTimePeriodViolationSettingsDto {
						ViolationPunishmentApproach = ViolationPunishmentApproachType.Rounding,
						RoundingSettings = new RoundingSettingsDto { RoundDownToMinuteStep = ToMinutes(tm5DailyWorkSchedule.RoundingComeValue) },
						ViolationTypeToPunish = CoreTimePeriodViolationTypeToPunishType.PunishOnlyAtStart
					}
				},
				OverallBreakSettings = new OverallBreakSettingsDto {
					IsConsideringAllBreaksForFlexibleBreak = true,
					IsConsideringAllBreaksForWorkingDayBreak = true,
					IsConsideringAllBreaksForWorkingTimeDependentBreak = options.IsCountSpecificBookedBreaksForBreaksRequiredAfterWork
				}
			};

			// Materialised once, because the same breaks are filtered three times below.
			var breaks = GetBreaks(tm5DailyWorkSchedule).ToList();
			// Each fixed break keeps only its start and end. Flexible and working hours depending
			// breaks are forced exactly when the automatic break subtraction option is set.
			dailyWorkSchedule.DefinedFixedBreaks = breaks.Where(tm5Break => tm5Break.Type == BreakDefinitionType.Fixed)
				.Select(tm5Break => new FixedBreakDefinitionDto { Start = tm5Break.Start, End = tm5Break.End }).ToList();
			dailyWorkSchedule.DefinedFlexibleBreaks = breaks.Where(tm5Break => tm5Break.Type == BreakDefinitionType.Flexible)
				.Select(tm5Break => new FlexibleBreakDefinitionDto { Start = tm5Break.Start, End = tm5Break.End, DefinedDuration = tm5Break.Duration, IsForced = options.IsSubtractBreaksAutomatically }).ToList();
			// a working hours depending break starts after the worked hours given as its start
			dailyWorkSchedule.DefinedWorkingHoursDependingBreaks = breaks.Where(tm5Break => tm5Break.Type == BreakDefinitionType.WorkingHoursDepending)
				.Select(tm5Break => new WorkingTimeDependingBreakDefinitionDto { WorkedHours = tm5Break.Start.Duration, Duration = tm5Break.Duration, IsForced = options.IsSubtractBreaksAutomatically }).ToList();
			return dailyWorkSchedule;
		}

		/// <summary>
		/// Always yields three slots. Each slot's definition number is cast to BreakDefinitionType,
		/// and slots whose value matches none of the three types filtered for by the callers are
		/// dropped there.
		/// </summary>
		private static IEnumerable<(BreakDefinitionType Type, Time Start, Time End, TimeSpan Duration)> GetBreaks(CalveMex5DailyWorkSchedule tm5DailyWorkSchedule) {
			return new[] {
				((BreakDefinitionType) tm5DailyWorkSchedule.BreakDefinition1, tm5DailyWorkSchedule.BreakStart1, tm5DailyWorkSchedule.BreakEnd1, tm5DailyWorkSchedule.BreakDuration1),
				((BreakDefinitionType) tm5DailyWorkSchedule.BreakDefinition2, tm5DailyWorkSchedule.BreakStart2, tm5DailyWorkSchedule.BreakEnd2, tm5DailyWorkSchedule.BreakDuration2),
				((BreakDefinitionType) tm5DailyWorkSchedule.BreakDefinition3, tm5DailyWorkSchedule.BreakStart3, tm5DailyWorkSchedule.BreakEnd3, tm5DailyWorkSchedule.BreakDuration3)
			};
		}

		/// <summary>
		/// Rounding values are hhmm like the times of the file, e.g. "0015" read as 15 gives 15 minutes.
		/// </summary>
		private static int ToMinutes(int hhmm) {
			// Hundreds are hours and the last two digits are minutes: 130 gives 1 * 60 + 30 = 90
			// minutes.
			return hhmm / 100 * 60 + hhmm % 100;
		}

		/// <summary>
		/// The options and settings of the daily work schedule that the program cannot express.
		/// </summary>
		private static IEnumerable<PartiallyConvertableDailyWorkScheduleType> GetPartialConversionReasons(CalveMex5DailyWorkSchedule tm5DailyWorkSchedule, CalveMex5Options options) {
			// A schedule can be neither flexitime nor fixed time; then none of the rounding
			// options below apply to it.
			var isFlexiTime = tm5DailyWorkSchedule.TimePeriodArt == CalveMex5DailyWorkSchedule.FlexiTimePeriod;
			var isFixedTime = tm5DailyWorkSchedule.TimePeriodArt == CalveMex5DailyWorkSchedule.FixedTimePeriod;
			// The subtract-full-interval option matters only for a schedule that has at least one
			// working hours depending break.
			var hasWorkingHoursDependingBreak = GetBreaks(tm5DailyWorkSchedule).Any(tm5Break => tm5Break.Type == BreakDefinitionType.WorkingHoursDepending);
			// Options apply only to schedules of the matching kind. For example, a fixed time
			// schedule does not get the flexitime rounding reason even when that option is set.
			// Flags of the schedule itself count for every kind.
			return new[] {
				(isFlexiTime && options.IsRoundFirstClockInLastClockOutIfFlexiTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundFirstClockInLastClockOutIfFlexiTime),
				(isFixedTime && options.IsRoundFirstClockInLastClockOutIfFixedTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundFirstClockInLastClockOutIfFixedTime),
				(isFlexiTime && options.IsRoundClockInClockOutAlwaysWithoutSmallBreaksIfFlexiTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundClockInClockOutAlwaysWithoutSmallBreaksIfFlexiTime),
				(isFixedTime && options.IsRoundClockInClockOutAlwaysWithoutSmallBreaksIfFixedTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundClockInClockOutAlwaysWithoutSmallBreaksIfFixedTime),
				(isFlexiTime && options.IsRoundClockInClockOutAlwaysIfFlexiTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundClockInClockOutAlwaysIfFlexiTime),
				(isFixedTime && options.IsRoundClockInClockOutAlwaysIfFixedTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundClockInClockOutAlwaysIfFixedTime),
				(isFlexiTime && options.IsRoundInwardsToFlexiTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundInwardsToFlexiTime),
				(isFlexiTime && options.IsRoundLastClockOutAfterEndOfFlexiTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundLastClockOutAfterEndOfFlexiTime),
				(isFlexiTime && options.IsRoundBetweenFlexiTimeAndCoreTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundBetweenFlexiTimeAndCoreTime),
				(isFlexiTime && options.IsRoundBetweenCoreTimeAndFlexiTime, PartiallyConvertableDailyWorkScheduleType.OptionRoundBetweenCoreTimeAndFlexiTime),
				(hasWorkingHoursDependingBreak && options.IsSubtractFullIntervalForTimeDependentBreak, PartiallyConvertableDailyWorkScheduleType.OptionSubtractFullIntervalForTimeDependentBreak),
				(tm5DailyWorkSchedule.BookOutAutomaticAtTimeIsSet, PartiallyConvertableDailyWorkScheduleType.BookOutAutomaticAtTimeIsSet),
				(tm5DailyWorkSchedule.RoundArtRoundUpOrDownIsSet, PartiallyConvertableDailyWorkScheduleType.RoundArtRoundUpOrDownIsSet),
				(tm5DailyWorkSchedule.RoundingOvertimeValueIsSet, PartiallyConvertableDailyWorkScheduleType.RoundingOvertimeValueIsSet),
				(tm5DailyWorkSchedule.MaxDailyTotalIsSet, PartiallyConvertableDailyWorkScheduleType.MaxDailyTotalIsSet),
				(!tm5DailyWorkSchedule.AreWorkingHoursDependingBreaksValid, PartiallyConvertableDailyWorkScheduleType.WorkingHoursDependingBreaksInvalid)
			}.Where(reason => reason.Item1).Select(reason => reason.Item2);
		}

		/// <summary>
		/// Leave is read for the year of the start month only.
		/// </summary>
		private static void ConvertLeave(Date firstDayOfStartMonth, IList<ImportStaffDto> staff, CalveMex5ExportFileConversionResultDto result) {
			var nonImportableLeave = new List<NonImportableCalveMex5StaffLeaveDto>();
			// Takes the characters at index 2 and 3 of the year, the last two digits of a
			// four-digit year.
			var fileName = CalveMex5Leave.XmlFileName + firstDayOfStartMonth.Year.ToString(CultureInfo.InvariantCulture).Substring(2, 2) + ".xml";
			// A missing file is reported once with staff number 0, but the reader below is still
			// called.
			if (!File.Exists(Path.Combine(Path.GetTempPath(), fileName))) {
				logger.Error($"{fileName} is missing in the export file");
				nonImportableLeave.Add(new NonImportableCalveMex5StaffLeaveDto { Staff = 0, Year = firstDayOfStartMonth.Year, ErrorType = NonImportableCalveMex5StaffLeaveErrorType.InvalidFile });
			}

			var staffLeave = new List<ImportStaffLeaveDto>();
			foreach (var tm5Leave in CalveMex5Leave.ReadFromFile(firstDayOfStartMonth)) {
				// Leave of staff numbers not in the converted staff list is reported and not
				// imported.
				if (!IsStaffKnown(staff, tm5Leave.StaffNumber)) {
					nonImportableLeave.Add(new NonImportableCalveMex5StaffLeaveDto { Staff = tm5Leave.StaffNumber, Year = tm5Leave.Year.Value, ErrorType = NonImportableCalveMex5StaffLeaveErrorType.StaffNotFound });
					continue;
				}
				staffLeave.Add(new ImportStaffLeaveDto {
					StaffNumber = tm5Leave.StaffNumber,
					Year = tm5Leave.Year,
					BasicLeaveEntitlement = tm5Leave.BasicLeaveEntitlement,
					IsBasicLeaveEntitlementSetByUser = tm5Leave.IsBasicLeaveEntitlementSetByUser,
					AdditionalLeaveEntitlement = tm5Leave.AdditionalLeaveEntitlement,
					PaidOffLeave = tm5Leave.PaidOffLeave,
					ExpiredLeave = tm5Leave.ExpiredLeave,
					TakenOverLeave = tm5Leave.TakenOverLeave
				});
			}
			result.ImportData.StaffLeave = staffLeave;
			result.Errors.NonImportableCalveMex5StaffLeaveInformation = nonImportableLeave;
		}

		/// <summary>
		/// Every entry becomes a fixed correction carrying the shared comment. Unlike the leave
		/// step, there is no check here for a missing file.
		/// </summary>
		private static void ConvertTimeAccount(Date firstDayOfStartMonth, IList<ImportStaffDto> staff, CalveMex5ExportFileConversionResultDto result) {
			var corrections = new List<ImportFixedTimeAccountCorrectionDto>();
			var nonImportableCorrections = new List<NonImportableCalveMex5FixedTimeAccountCorrectionDto>();
			foreach (var tm5TimeAccount in CalveMex5TimeAccount.ReadFromFile(firstDayOfStartMonth)) {
				// Hours are fractional: 1.5 gives a span of 1 hour 30 minutes.
				var creditedHours = TimeSpan.FromHours(tm5TimeAccount.CreditedHours);
				if (IsStaffKnown(staff, tm5TimeAccount.StaffNumber)) {
					corrections.Add(new ImportFixedTimeAccountCorrectionDto { StaffNumber = tm5TimeAccount.StaffNumber, WorkingDay = tm5TimeAccount.WorkingDay, CreditedHours = creditedHours, Comment = TimeAccountCorrectionComment });
				} else {
					nonImportableCorrections.Add(new NonImportableCalveMex5FixedTimeAccountCorrectionDto { StaffNumber = tm5TimeAccount.StaffNumber, WorkingDay = tm5TimeAccount.WorkingDay, CreditedHours = creditedHours,
					                                                                                       Comment = TimeAccountCorrectionComment, ErrorType = NonImportableCalveMex5FixedTimeAccountCorrectionErrorType.StaffIsNotExisting });
				}
			}
			result.ImportData.FixedTimeAccountCorrections = corrections;
			result.Errors.NonImportableCalveMex5FixedTimeAccountCorrections = nonImportableCorrections;
		}

		/// <summary>
		/// Without converted staff every staff number is passed on; the import checks it against the database.
		/// </summary>
		private static bool IsStaffKnown(IList<ImportStaffDto> staff, long staffNumber) {
			// A linear scan on each call. A null list accepts any number, and an empty list
			// accepts none.
			return staff == null || staff.Any(singleStaff => singleStaff.MasterData.Common.StaffNumber == staffNumber);
		}

		private static void ConvertTimeBookings(Month startMonth, IList<ImportStaffDto> staff, CalveMex5ExportFileConversionResultDto result) {
			var timeBookings = new List<ImportTimeBookingDto>();
			// Per staff number, the count of all pairs considered and the list of pairs that could
			// not be converted.
			var pairsOfStaff = new Dictionary<long, (int AmountOfAll, List<CalveMex5TimeBookingPairDto> NonImportable)>();
			foreach (var (staffNumber, type, come, go) in ReadTimeBookingPairs()) {
				var firstTimestamp = come ?? go;
				// Pairs that start before the start month are dropped without being counted. A
				// pair with neither timestamp passes this check and is later found non-importable,
				// because every mapped type needs at least one timestamp.
				if (firstTimestamp.HasValue && firstTimestamp.Value < startMonth.FirstDayStart) {
					continue;
				}
				if (!IsStaffKnown(staff, staffNumber)) {
					// Pairs of unknown staff are only counted, not listed.
					result.Errors.AmountOfNonImportableTimeBookingPairsOfUnknownStaff++;
					continue;
				}

				// The tuple is a value type, so the count is changed on a local copy and must be
				// written back at the end of the loop; the list is shared by reference.
				if (!pairsOfStaff.TryGetValue(staffNumber, out var pairs)) {
					pairs = (0, new List<CalveMex5TimeBookingPairDto>());
				}
				pairs.AmountOfAll++;
				var convertedTimeBookings = ToImportTimeBookings(staffNumber, type, come, go);
				if (convertedTimeBookings == null) {
					// Both timestamps are recorded, either of which may be null.
					pairs.NonImportable.Add(new CalveMex5TimeBookingPairDto { First = new CalveMex5TimeBookingDto { Timestamp = come }, Second = new CalveMex5TimeBookingDto { Timestamp = go } });
				} else {
					timeBookings.AddRange(convertedTimeBookings);
				}
				pairsOfStaff[staffNumber] = pairs;
			}

			result.ImportData.TimeBookings = timeBookings;
			// Only staff with at least one non-importable pair are listed. Each entry also carries
			// the count of all of that staff member's pairs considered, so the failure rate can be
			// shown.
			result.Errors.StaffWithNonImportableTimeBookingPairs = pairsOfStaff.Where(pairs => pairs.Value.NonImportable.Any())
				.Select(pairs => new CalveMex5StaffWithNonImportableTimeBookingPairsDto {
					Staff = ToCalveMex5Staff(staff, pairs.Key),
					TimeBookingPairs = pairs.Value.NonImportable,
					AmountOfNonImportableTimeBookingPairs = pairs.Value.NonImportable.Count,
					AmountOfAllTimeBookingPairs = pairs.Value.AmountOfAll
				})
				.ToList();
		}

		/// <summary>
		/// A row with a missing column or a malformed value is logged and skipped, as the readers of the model do.
		/// </summary>
		private static IEnumerable<(long StaffNumber, int Type, DateTime? Come, DateTime? Go)> ReadTimeBookingPairs() {
			// Returns an empty list when the file is missing, which is logged only at Info level.
			var pairs = new List<(long, int, DateTime?, DateTime?)>();
			var fileName = Path.Combine(Path.GetTempPath(), TimeBookingXmlFileName);
			if (!File.Exists(fileName)) {
				logger.Info($"{TimeBookingXmlFileName} not found.");
				return pairs;
			}

			// ReadXml with XmlReadMode.Auto infers the schema from the file; the rows are expected
			// in a table named row, and without that table there are no pairs.
			using (var dataSet = new DataSet("timeBooking")) {
				using (var xmlFile = XmlReader.Create(fileName, new XmlReaderSettings())) {
					dataSet.ReadXml(xmlFile, XmlReadMode.Auto);
				}
				foreach (var row in dataSet.Tables["row"]?.Rows.Cast<DataRow>() ?? Enumerable.Empty<DataRow>()) {
					try {
						// An empty numeric cell comes back as DBNull, which Convert rejects with
						// an exception, so the row is skipped.
						pairs.Add((Convert.ToInt64(row["pers_nr"], CultureInfo.InvariantCulture), Convert.ToInt32(row["art"], CultureInfo.InvariantCulture), ToTimestamp(row["kommt"]), ToTimestamp(row["geht"])));
					} catch (Exception e) {
						logger.Warn("xml time booking format error", e);
					}
				}
			}
			return pairs;
		}

		/// <summary>
		/// A DBNull cell turns into an empty string and so gives null. Other text must be an XML
		/// dateTime; it is converted to local time.
		/// </summary>
		private static DateTime? ToTimestamp(object value) {
			var text = value?.ToString();
			return string.IsNullOrEmpty(text) ? (DateTime?) null : XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.Local);
		}

		/// <summary>
		/// The bookings of one TM5 pair, or null if a timestamp its type needs is missing or it goes before it comes. An
		/// official absence runs from its official absence booking to a go booking.
		/// </summary>
		private static IEnumerable<ImportTimeBookingDto> ToImportTimeBookings(long staffNumber, int type, DateTime? come, DateTime? go) {
			// go < come is false whenever either side is null, so a Come-only or Go-only pair
			// passes that test. For example, come 08:00 with go 07:00 on the same day gives null.
			if (!bookingTypesOfPairs.TryGetValue((Calvemex5BookingType) type, out var bookingTypes) ||
			    bookingTypes.AtCome.HasValue && !come.HasValue || bookingTypes.AtGo.HasValue && !go.HasValue || go < come) {
				return null;
			}

			// Sides with no booking type are dropped, so a Come or Go pair yields one booking and
			// a Normal or official absence pair yields two. The local timestamps get the local
			// offset when they become DateTimeOffset values.
			return new[] { (bookingTypes.AtCome, come), (bookingTypes.AtGo, go) }
				.Where(booking => booking.Item1.HasValue)
				.Select(booking => new ImportTimeBookingDto {
					StaffNumber = staffNumber,
					BookingType = booking.Item1.Value,
					Timestamp = new DateTimeOffset(booking.Item2.Value),
					IsEdited = false,
					IsStaffCreatorOfBooking = false
				})
				.ToList();
		}

		/// <summary>
		/// Forename and surname are null when staff was not converted or the number is not in the
		/// list.
		/// </summary>
		private static CalveMex5StaffDto ToCalveMex5Staff(IList<ImportStaffDto> staff, long staffNumber) {
			var common = staff?.FirstOrDefault(singleStaff => singleStaff.MasterData.Common.StaffNumber == staffNumber)?.MasterData.Common;
			return new CalveMex5StaffDto { StaffNumber = staffNumber, Forename = common?.Forename, Surname = common?.Surname };
		}
	}
}
