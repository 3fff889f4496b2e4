/*
 * Builds the shared test database once for the Core collection. It points DataDirectory at a temp
 * folder, creates the SQLite database there, and then creates the staff, weekly schedule,
 * contract, contract assignment and two time bookings through the program's own cores. The created
 * ids and the assignment and booking dates are exposed to the tests, and Dispose deletes the
 * folder. All dates are counted from today, so the data always lies in the recent past.
 */
using System;
using System.IO;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using SqlServer.Sqlite;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// The database the program creates at its start, in a temporary folder, with one staff working 8 hours from Monday to
	/// Friday under a contract since three months, who came at 8:00 and went at 16:30 on the first Tuesday two months back.
	/// </summary>
	public sealed class CoreFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Core.Tests." + Guid.NewGuid().ToString("N"));

		public CoreFixture()
		{
			Directory.CreateDirectory(folder);
			// Set before the database is created and before any core is resolved.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			// This resolver lives only for the setup; each test class resolves its own.
			using (var resolver = DependencyResolving.GetResolver())
			{
				// .Result and .Wait() block on the async cores, because a constructor cannot
				// await.
				StaffId = resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				// The new week is edited as a DTO: Monday to Friday get the 8-hour working day,
				// Saturday and Sunday stay unset, and the edit is saved.
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				// as the program's default contract, with the premium regulation settings every contract holds
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				// Saves the adjusted default contract as a contract of its own, and keeps its id
				// for the tests to compare.
				ContractId = contracts.CreateContractAsync(contract).Result.ContractId;
				// The assignment starts on AssignedFrom, three months back, so the booked day two
				// months back falls inside it.
				contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = StaffId, ContractId = ContractId, StartOfAssignment = AssignedFrom }).Wait();
				// Come at 8.0 hours and Go at 16.5 hours give 8.5 booked hours against the 8
				// allocated.
				foreach (var (type, hours) in new[] { (BookingType.Come, 8.0), (BookingType.Go, 16.5) })
				{
					// All three timestamps are equal. DateTimeOffset takes its offset from the
					// DateTime's Kind, which means the local offset unless the Kind is UTC.
					var timestamp = new DateTimeOffset(BookedDay.DateTime.AddHours(hours));
					resolver.Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = StaffId, BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp }).Wait();
				}
			}
		}

		public long StaffId { get; }

		public long ContractId { get; }

		/// <summary>
		/// Auto-property initializers run before the constructor body, so AssignedFrom and
		/// BookedDay are already set where the constructor uses them.
		/// </summary>
		public Date AssignedFrom { get; } = new Date(FirstDayOfMonth(-3));

		/// <summary>
		/// Adds (9 − day of week) % 7 days to the first of the month two back, which gives that
		/// month's first Tuesday. A Wednesday first adds (9 − 3) % 7 = 6 days, landing on the 7th;
		/// a Tuesday first adds 0.
		/// </summary>
		public Date BookedDay { get; } = new Date(FirstDayOfMonth(-2).AddDays((9 - (int)FirstDayOfMonth(-2).DayOfWeek) % 7));

		/// <summary>
		/// Built from today's year and month, so the data moves with the date the tests run on.
		/// </summary>
		private static DateTime FirstDayOfMonth(int months) => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(months);

		public void Dispose() => Directory.Delete(folder, true);
	}

	/// <summary>
	/// xUnit creates one CoreFixture for all classes in the "Core" collection and does not run
	/// tests of one collection in parallel, so every test shares this database.
	/// </summary>
	[CollectionDefinition(Name)]
	public sealed class CoreCollection : ICollectionFixture<CoreFixture>
	{
		public const string Name = "Core";
	}
}
