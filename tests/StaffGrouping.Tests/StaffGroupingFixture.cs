using System;
using System.IO;
using System.Linq;
using System.Threading;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebUnityConfig;
using SqlServer.Sqlite;

namespace StaffGrouping.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the staff grouping module loaded as its start does after activation
	/// (container and observers, behind the licence check). Erika and Max work 8 hours from Monday to Friday since two months;
	/// Erika is in the team "Team A" below the department "Entwicklung" (hierarchy Abteilung > Team), Max in no group. On the
	/// first Monday of last month Erika came at 8:00 and went at 16:30, Max came at 7:00 and went at 15:00.
	/// </summary>
	public sealed class StaffGroupingFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "StaffGrouping.Tests." + Guid.NewGuid().ToString("N"));

		public StaffGroupingFixture()
		{
			Directory.CreateDirectory(folder);
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebStaffGrouping);
			StartupExtension.SubscribeObservers(UnityConfig.DefaultContainer);
			using (var resolver = DependencyResolving.GetResolver())
			{
				UserId = resolver.Resolve<IUserDataAccessor>().CreateUserAsync(new DetailedUserDto { UserName = "admin" }).Result.Id;
				var staffCore = resolver.Resolve<IStaffCore>();
				ErikaId = staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
				MaxId = staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 2, Forename = "Max", Surname = "Muster" }).Result.Id;

				var weeks = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeks.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeks.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeks.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				var contractId = contracts.CreateContractAsync(contract).Result.ContractId;
				foreach (var (staffId, come, go) in new[] { (ErikaId, 8.0, 16.5), (MaxId, 7.0, 15.0) })
				{
					contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = staffId, ContractId = contractId, StartOfAssignment = AssignedFrom }).Wait();
					foreach (var (type, hours) in new[] { (BookingType.Come, come), (BookingType.Go, go) })
					{
						var timestamp = new DateTimeOffset(Monday.DateTime.AddHours(hours));
						resolver.Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = staffId, BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp }).Wait();
					}
				}
				LeaveId = resolver.Resolve<IAbsenceCauseCore>().CreateDefaultAbsenceCausesAsync(new[] { new CreateDefaultAbsenceCauseDto { AbsenceCauseType = AbsenceCauseType.Leave, Name = "Urlaub", Abbreviation = "U" } }).Result.Single().Id;

				var groups = resolver.Resolve<IStaffGroupCore>();
				long departmentTypeId = groups.CreateStaffGroupType(new StaffGroupTypeDto { Name = "Abteilung" }).Id;
				TeamTypeId = groups.CreateStaffGroupType(new StaffGroupTypeDto { Name = "Team" }).Id;
				groups.CreateStaffGroupTypeHierarchy(new ModifyStaffGroupTypeHierarchyDto { Name = "Organisation", ExistingStaffGroupTypes = new[] { new ExistingStaffGroupTypeInHierarchyDto { Id = departmentTypeId, Position = 0 }, new ExistingStaffGroupTypeInHierarchyDto { Id = TeamTypeId, Position = 1 } } });
				DepartmentId = groups.CreateStaffGroup(new StaffGroupDto(departmentTypeId) { Name = "Entwicklung", Number = 1 }).Id;
				TeamId = groups.CreateStaffGroup(new StaffGroupDto(TeamTypeId) { Name = "Team A", Number = 2 }).Id;
				groups.SetHigherRankedStaffGroupHistory(TeamId, new[] { new StaffGroupAssignmentDto(AssignedFrom, AssignedFrom) { StaffGroupId = DepartmentId } });
				groups.AssignStaffGroupToStaffAsync(ErikaId, TeamId, AssignedFrom).Wait();
			}
		}

		public long UserId { get; }
		public long ErikaId { get; }
		public long MaxId { get; }
		public long LeaveId { get; }
		public long TeamTypeId { get; }
		public long DepartmentId { get; }
		public long TeamId { get; }

		public Date AssignedFrom { get; } = new Date(FirstDayOfMonth(-2));

		/// <summary>The first Monday of last month.</summary>
		public Date Monday { get; } = new Date(FirstDayOfMonth(-1).AddDays((8 - (int)FirstDayOfMonth(-1).DayOfWeek) % 7));

		private static DateTime FirstDayOfMonth(int months) => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(months);

		/// <summary>The observers' background work may still write to the database for a moment.</summary>
		public void Dispose()
		{
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					Directory.Delete(folder, true);
					return;
				}
				catch (IOException) when (attempt < 50)
				{
					Thread.Sleep(200);
				}
			}
		}
	}
}
