/*
 * Seeds the shared database for the CoreJobs collection by calling the cores resolved from
 * DependencyResolving. The calls run in a fixed order: staff, master data with the transponder, a
 * weekly schedule whose Monday to Friday use one 8-hour working day, a contract built from the
 * default one and assigned to both staff members, the time bookings, and last the leave absence.
 * Each step needs ids produced by the steps before it. A constructor cannot await, so every async
 * core call is blocked on with Result or Wait.
 */
using System;
using System.IO;
using System.Linq;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using SqlServer.Sqlite;
using Xunit;

namespace CoreJobs.Tests
{
	/// <summary>
	/// The database the program creates at its start, in a temporary folder, filled through the program's cores: two staff
	/// members working 8 hours from Monday to Friday under a contract since two months. In the first full week of last month
	/// Erika (transponder 4711) came at 8:00 and went at 16:30 on Monday and Tuesday, came on Wednesday and forgot to go, took
	/// leave on Thursday; Max came at 7:00 and went at 15:00 on Monday.
	/// </summary>
	public sealed class CoreJobsFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "CoreJobs.Tests." + Guid.NewGuid().ToString("N"));

		public CoreJobsFixture()
		{
			Directory.CreateDirectory(folder);
			// Must come before CreateIfNotExists so the database is created inside the temporary
			// folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			using (var resolver = DependencyResolving.GetResolver())
			{
				var staffCore = resolver.Resolve<IStaffCore>();
				ErikaId = staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
				MaxId = staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 2, Forename = "Max", Surname = "Muster" }).Result.Id;
				// Only ErikaId gets the transponder number here, so the terminal test can use a
				// neighbouring number that matches no staff member.
				staffCore.EditCommonStaffMasterDataAsync(ErikaId, new CommonStaffMasterDataDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster", IdentificationToken = Transponder }).Wait();

				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				// The created schedule is changed through its edit DTO: the working day goes to
				// Monday to Friday, and Saturday and Sunday are not given it.
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				// The default contract serves as a template: it is renamed, linked to the new week
				// and stored through CreateContractAsync, and the returned ContractId is assigned
				// to both staff members.
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				var contractId = contracts.CreateContractAsync(contract).Result.ContractId;
				foreach (var staffId in new[] { ErikaId, MaxId })
				{
					contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = staffId, ContractId = contractId, StartOfAssignment = AssignedFrom }).Wait();
				}

				// Each tuple is (staff id, days after Monday, booking type, hour of day), where
				// 16.5 is 16:30. Day 2 of ErikaId has a Come and no Go. Day 3 has no booking
				// because the leave below covers it. Day 4, the Friday, stays without bookings or
				// absence.
				var bookings = new[] { (ErikaId, 0, BookingType.Come, 8.0), (ErikaId, 0, BookingType.Go, 16.5), (ErikaId, 1, BookingType.Come, 8.0), (ErikaId, 1, BookingType.Go, 16.5), (ErikaId, 2, BookingType.Come, 8.0), (MaxId, 0, BookingType.Come, 7.0), (MaxId, 0, BookingType.Go, 15.0) };
				foreach (var (staffId, day, type, hours) in bookings)
				{
					// Date plus fractional hours, e.g. Monday + 1 day + 16.5 h is Tuesday 16:30.
					// The same value fills the client, server and calculation timestamps.
					var timestamp = new DateTimeOffset(Monday.AddDays(day).DateTime.AddHours(hours));
					resolver.Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = staffId, BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp }).Wait();
				}

				// Creates one default absence cause of type Leave and takes the single returned
				// cause; Single throws if the call returns any other count.
				var leave = resolver.Resolve<IAbsenceCauseCore>().CreateDefaultAbsenceCausesAsync(new[] { new CreateDefaultAbsenceCauseDto { AbsenceCauseType = AbsenceCauseType.Leave, Name = "Urlaub", Abbreviation = "U" } }).Result.Single();
				// A one-day, full-day absence on Thursday (Monday + 3) whose duration is the
				// remaining allocated time; the tests expect it to count 8 hours on that day
				// without bookings.
				resolver.Resolve<IStaffAbsenceCore>().CreateAbsenceAsync(new StaffAbsenceDto(leave.Id, ErikaId) { FirstDayOfAbsence = Monday.AddDays(3), LastDayOfAbsence = Monday.AddDays(3), DayEvaluation = AbsenceDayEvaluationType.Full, CalculationTypeForAbsenceDuration = CalculationForAbsenceDurationType.RemainingAllocatedTime }).Wait();
			}
		}

		/// <summary>
		/// Identification token of ErikaId; the terminal test books it alongside 4712, which no
		/// staff member carries.
		/// </summary>
		public const long Transponder = 4711;

		public long ErikaId { get; }

		public long MaxId { get; }

		/// <summary>
		/// First day of the month before last, so the contract covers all of last month and the
		/// week before Monday.
		/// </summary>
		public Date AssignedFrom { get; } = new Date(FirstDayOfMonth(-2));

		/// <summary>The first Monday of last month.</summary>
		public Date Monday { get; } = new Date(FirstDayOfMonth(-1).AddDays((8 - (int)FirstDayOfMonth(-1).DayOfWeek) % 7));

		/// <summary>
		/// Shifts the first of the current month by the given number of months: -1 gives the first
		/// of last month, -2 the one before. Monday adds (8 - weekday) % 7 days to the first of
		/// last month, with Sunday as 0. A Wednesday start adds 5, a Monday start adds 0 and a
		/// Sunday start adds 1, so Monday falls on day 1 to 7 and its whole Monday–Friday week
		/// stays in last month.
		/// </summary>
		private static DateTime FirstDayOfMonth(int months) => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(months);

		/// <summary>
		/// Deletes the temporary folder recursively, taking the database files with it.
		/// </summary>
		public void Dispose() => Directory.Delete(folder, true);
	}

	[CollectionDefinition(Name)]
	public sealed class CoreJobsCollection : ICollectionFixture<CoreJobsFixture>
	{
		public const string Name = "CoreJobs";
	}
}
