using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using SqlServer.Sqlite;
using Xunit;

namespace BackgroundJobs.Tests
{
	/// <summary>
	/// The database the program creates at its start, in a temporary folder, with a week of 8 hours from Monday to Friday and
	/// the cause "Urlaub"; each test takes staff of its own (<see cref="NewStaffAsync"/>), so the tests share no state.
	/// </summary>
	public sealed class BackgroundJobsFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "BackgroundJobs.Tests." + Guid.NewGuid().ToString("N"));
		private readonly long weekId;
		private int staffNumber;

		public BackgroundJobsFixture()
		{
			Directory.CreateDirectory(folder);
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			using (var resolver = DependencyResolving.GetResolver())
			{
				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				weekId = week.Id;
				// each test takes staff of its own: a licence for more than the three staff of an unlicensed installation
				resolver.Resolve<IRestrictionCore>().StaffAmountRestrictionHolder.SetLimit(100);
				UserId = resolver.Resolve<IPredefinedUserCore>().CreatePredefinedAdministrativeUserAsync("admin", "Geheim-123").Result.Id;
				LeaveId = resolver.Resolve<IAbsenceCauseCore>().CreateDefaultAbsenceCausesAsync(new[] { new CreateDefaultAbsenceCauseDto { AbsenceCauseType = AbsenceCauseType.Leave, Name = "Urlaub", Abbreviation = "U" } }).Result.Single().Id;
			}
		}

		public long LeaveId { get; }

		public long UserId { get; }

		/// <summary>The first day of the month <paramref name="months"/> away from this one.</summary>
		public static Date FirstDayOfMonth(int months) => new Date(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(months));

		/// <summary>A new staff member under a new contract of the week, assigned since the start of the month three months back.</summary>
		public async Task<long> NewStaffAsync(IDependencyResolver resolver, AutoTimeAccountCorrectionSettingsOfContractDto autoCorrection = null)
		{
			int number = Interlocked.Increment(ref staffNumber);
			long staffId = (await resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = number, Forename = "Erika" + number, Surname = "Muster" })).Id;
			var contracts = resolver.Resolve<IContractCore>();
			var contract = await contracts.GetDefaultContractAsync();
			contract.Name = "Vertrag " + number;
			contract.WeeklyWorkScheduleId = weekId;
			contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
			contract.TimeAccountSettings.AutoTimeAccountCorrectionSettings = autoCorrection;
			long contractId = (await contracts.CreateContractAsync(contract)).ContractId;
			await contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = staffId, ContractId = contractId, StartOfAssignment = FirstDayOfMonth(-3) });
			return staffId;
		}

		public void Dispose() => Directory.Delete(folder, true);
	}
}
