using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Hubs.Plus6;
using IXSALIA.TMWeb.TMWebApi.UserRight;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.Absence;
using IXSALIA.TMWeb.TMWebException.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.ChangeHistory;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller;
using IXSALIA.TMWeb.TMWebUtils;
using GlobalHost = Microsoft.AspNet.SignalR.GlobalHost;
using Xunit;

namespace StaffGrouping.Tests
{
	/// <summary>The jobs of the staff grouping module as the program resolves them (its containers) over the database it creates.</summary>
	public class StaffGroupingTests : IClassFixture<StaffGroupingFixture>, IDisposable
	{
		private readonly StaffGroupingFixture fixture;
		private readonly IDependencyResolver resolver = DependencyResolving.GetResolver();

		public StaffGroupingTests(StaffGroupingFixture fixture) => this.fixture = fixture;

		public void Dispose() => resolver.Dispose();

		private T Resolve<T>() => resolver.Resolve<T>();

		/// <summary>A controller of a request of the signed-in administrator, as the program resolves it.</summary>
		private T Controller<T>() where T : TMWebBaseController
		{
			var controller = Resolve<T>();
			controller.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, fixture.UserId.ToString()) }, "test"));
			return controller;
		}

		/// <summary>The group absence controller of a request of the signed-in administrator.</summary>
		private GroupAbsenceController GroupAbsences() => Controller<GroupAbsenceController>();

		private Task<GetGroupAbsenceBindingModel> PostLeaveAsync(long staffGroupId, int day) => GroupAbsences().PostAbsenceWithDefaultValuesAsync(new PostMinimumGroupAbsenceBindingModel
		{
			StaffGroupId = staffGroupId, AbsenceCauseId = fixture.LeaveId, FirstDayOfAbsence = fixture.Monday.AddDays(day).DateTime, LastDayOfAbsence = fixture.Monday.AddDays(day).DateTime
		});

		/// <summary>Background work of the observers: waits up to 60 seconds for <paramref name="isDone"/>.</summary>
		private static async Task<T> EventuallyAsync<T>(Func<Task<T>> get, Func<T, bool> isDone)
		{
			T value;
			for (int attempt = 0; !isDone(value = await get()) && attempt < 300; attempt++)
			{
				await Task.Delay(200);
			}
			return value;
		}

		[Fact]
		public async Task StaffGroupsAreAdministeredInTheTypeHierarchy()
		{
			var groups = Controller<StaffGroupController>();

			// The department is the top of its hierarchy: its implicit groups are itself and the groups below it.
			Assert.Equal(new[] { fixture.DepartmentId, fixture.TeamId }, (await groups.GetAllImplicitStaffGroupsAsync(fixture.DepartmentId, DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day)).Select(group => group.Id));
			Assert.Equal(new[] { fixture.DepartmentId }, (await groups.GetAllPossibleHigherRankedStaffGroupsAsync(fixture.TeamId)).Select(group => group.Id));
			Assert.Throws<StaffGroupNumberIsAlreadyUsedException>(() => groups.PostStaffGroup(new PostStaffGroupBindingModel { StaffGroupTypeId = fixture.TeamTypeId, Name = "Team B", Number = 2 }));
			Assert.Throws<StaffGroupTypeCannotBeDeletedException>(() => groups.DeleteStaffGroupType(fixture.TeamTypeId));
		}

		[Fact]
		public async Task StaffOfATeamIsImplicitlyInItsDepartment()
		{
			var staff = Controller<ExtendedStaffController>();

			Assert.Equal(new[] { fixture.DepartmentId, fixture.TeamId }, AssignedStaffGroupIds(await staff.GetAllCurrentlyAssignedStaffGroupsOfStaffGroupedByHierachiesAsync(fixture.ErikaId)));
			Assert.Empty(AssignedStaffGroupIds(await staff.GetAllCurrentlyAssignedStaffGroupsOfStaffGroupedByHierachiesAsync(fixture.MaxId)));
		}

		/// <summary>The groups of the current assignments in the answer; the answer fills a type without assignment with an entry without group.</summary>
		private static IEnumerable<long> AssignedStaffGroupIds(GetStaffGroupAssignmentsContainer assignments) =>
			assignments.Hierarchies.SelectMany(hierarchy => hierarchy.AssignmentPerStaffGroupType).Concat(assignments.GroupTypes).Where(assignment => assignment.StaffGroupId.HasValue).Select(assignment => assignment.StaffGroupId.Value).OrderBy(id => id);

		[Fact]
		public void HigherRankedGroupsOfAnIntervalAreThoseInForceInItInAnyListOrder()
		{
			var january = new StaffGroupAssignmentDto(new Date(2024, 1, 1), new Date(DateTime.MaxValue)) { StaffGroupId = 1 };
			var march = new StaffGroupAssignmentDto(new Date(2024, 3, 1), new Date(DateTime.MaxValue)) { StaffGroupId = 2 };

			foreach (var order in new[] { new List<StaffGroupAssignmentDto> { january, march }, new List<StaffGroupAssignmentDto> { march, january } })
			{
				var history = new HigherRankedStaffGroupHistoryDto { HigherRankedStaffGroupAssignments = order };
				Assert.Equal(new long?[] { 2 }, history.GetHigherRankedStaffGroups(new TimeFrame(new DateTime(2024, 3, 1), new DateTime(2024, 3, 15))).Select(assignment => assignment.StaffGroupId));
				Assert.Equal(new long?[] { 2, 1 }, history.GetHigherRankedStaffGroups(new TimeFrame(new DateTime(2024, 2, 15), new DateTime(2024, 3, 15))).Select(assignment => assignment.StaffGroupId));
			}
		}

		[Fact]
		public async Task AccessToStaffOfAStaffGroupReachesTheStaffOfItsLowerRankedGroups()
		{
			var handler = Resolve<IUserRightHandlerForStaffGroups>();

			Assert.Equal(new[] { fixture.ErikaId }, (await handler.GetAccessableStaffAsync(new[] { fixture.DepartmentId }, null)).Select(staff => staff.Id));
			Assert.Equal(new[] { fixture.DepartmentId, fixture.TeamId }, handler.GetAccessableStaffGroups(new[] { fixture.DepartmentId }).Select(group => group.StaffGroupId).OrderBy(id => id));
		}

		[Fact]
		public async Task GroupAbsenceIsCreatedRefusedWhenOverlappingAndKeepsItsGroupUntilDeleted()
		{
			var groups = Resolve<IStaffGroupCore>();
			var team = groups.CreateStaffGroup(new StaffGroupDto(fixture.TeamTypeId) { Name = "Team C", Number = 3 });
			var absence = await PostLeaveAsync(team.Id, 1);

			await Assert.ThrowsAsync<AbsenceForTimeRangeIsAlreadyExistingException>(() => PostLeaveAsync(team.Id, 1));
			Assert.Single(await Resolve<IGroupAbsenceCore>().GetAbsencesOfStaffGroupAtDayAsync(team.Id, fixture.Monday.AddDays(1)));
			await Assert.ThrowsAsync<StaffGroupAbsencesStillExistentException>(() => groups.DeleteStaffGroupAsync(team.Id));
			await GroupAbsences().DeleteAbsenceAsync(absence.Id);
			await groups.DeleteStaffGroupAsync(team.Id);
			Assert.Null(groups.GetAllStaffGroups().SingleOrDefault(group => group.Id == team.Id));
		}

		[Fact]
		public async Task GroupAbsenceChangesAreListedWithCauseValuesAuthorAndReason()
		{
			var absence = await PostLeaveAsync(fixture.TeamId, 2);
			var day = absence.FirstDayOfAbsence;
			await GroupAbsences().PutEditAbsenceWithReasonAsync(absence.Id, new PutGroupAbsenceBindingModel { Id = absence.Id, StaffGroupId = fixture.TeamId, AbsenceCauseId = fixture.LeaveId, FirstDayOfAbsence = day, LastDayOfAbsence = day.AddDays(1), CalculationTypeForAbsenceDuration = absence.CalculationTypeForAbsenceDuration, DayEvaluation = absence.DayEvaluation }, "verlängert");
			await GroupAbsences().DeleteAbsenceAsync(absence.Id, "abgesagt");
			var history = Controller<ChangeHistoryForGroupAbsenceController>();
			Func<Task<ChangeOfGroupAbsenceBindingModel[]>> getChangesAsync = async () => (await history.GetChangesOfStaffAbsencesInTimeRangeAsync(DateTime.Today, DateTime.Today.AddDays(1))).Where(change => change.FirstDay.NewValue == day).OrderBy(change => change.Id).ToArray();

			var created = (await EventuallyAsync(getChangesAsync, changes => changes.Length == 3)).First();
			await history.PutReasonForChangeOfStaffAbsenceAsync(created.Id, new ReasonForChangeBindingModel("Betriebsausflug"));

			Assert.Equal(new[]
			{
				(ChangeTypeWebApi.CreateGroupAbsence, "Urlaub", (string)null, (DateTime?)day, (DateTime?)null, "admin", "Betriebsausflug"),
				(ChangeTypeWebApi.EditGroupAbsence, "Urlaub", "Urlaub", day.AddDays(1), day, "admin", "verlängert"),
				(ChangeTypeWebApi.DeleteGroupAbsence, "Urlaub", null, day.AddDays(1), null, "admin", "abgesagt")
			}, (await getChangesAsync()).Select(change => (change.Type, change.AbsenceCause.NewValue.Name, change.AbsenceCause.OldValue?.Name, change.LastDay.NewValue, change.LastDay.OldValue, change.UserName, change.Reason.Reason)));
		}

		[Fact]
		public async Task GroupAbsenceIsCreditedToTheStaffOfTheGroupByTheRecalculation()
		{
			await PostLeaveAsync(fixture.DepartmentId, 3);
			var thursday = new DateFrame(fixture.Monday.AddDays(3), fixture.Monday.AddDays(3));

			var balance = await EventuallyAsync(() => Resolve<ITimeAccountBalanceCore>().GetTimeBalanceForWorkingDaysAsync(fixture.ErikaId, thursday), day => day.SummedEvaluatedAbsenceHours > TimeSpan.Zero);

			Assert.Equal(TimeSpan.FromHours(8), balance.SummedEvaluatedAbsenceHours);
		}

		[Fact]
		public async Task Plus6SyncServicesReceiveTheStaffInfoOfTheStaffOfAGroupWithANewAbsence()
		{
			var received = new ConcurrentQueue<StaffInfoPlus6SyncServiceDto>();
			using (GlobalHost.ConnectionManager.Connect<Plus6SyncHub>(new ClaimsPrincipal(new ClaimsIdentity()), (method, args) => received.Enqueue(method == "ReceiveStaffInfoData" ? (StaffInfoPlus6SyncServiceDto)args[0] : null)))
			{
				await PostLeaveAsync(fixture.TeamId, 4);

				Assert.Contains(await EventuallyAsync(() => Task.FromResult(received.ToArray()), infos => infos.Any()), info => info?.StaffNumber == 1);
			}
		}

		[Fact]
		public async Task GroupMandatoryOvertimeAppliesToTheStaffOfTheGroupAndItsLowerRankedGroups()
		{
			var day = new DateFrame(fixture.Monday.AddDays(7), fixture.Monday.AddDays(7));
			var overtimes = Controller<GroupMandatoryOvertimeController>();
			var overtime = await overtimes.CreateMandatoryOvertimeAsync(new CreateGroupMandatoryOvertimeBindingModel { StaffGroupId = fixture.DepartmentId, FirstWorkingDay = day.FirstDate.DateTime, LastWorkingDay = day.LastDate.DateTime, TimeRange = new TimeRangeOfGroupMandatoryOvertimeBindingModel { Start = new Time(16, 0), End = new Time(18, 0) }, Impact = MandatoryOvertimeImpactType.SuspendBookingTimePeriod });

			Assert.Contains(overtimes.GetForSingleGroupForYear(fixture.DepartmentId, fixture.Monday.Year), x => x.Id == overtime.Id);
			var forCalculation = await Resolve<IMandatoryOvertimeForCalculationCore>().GetCalculationMandatoryOvertimesAsync(new[] { fixture.ErikaId, fixture.MaxId }, day);
			Assert.Equal(new[] { (fixture.ErikaId, new Time(16, 0)) }, forCalculation.Select(x => (x.StaffId, x.StartTime)));
		}

		[Fact]
		public async Task BookingsOfAStaffGroupAsCostUnitAreThoseOfItsStaff()
		{
			var bookings = await Controller<GetTimeBookingForCostUnitController>().GetTimeBookingsForCostUnitAsync(fixture.Monday.Year, (YearMonth)fixture.Monday.Month, MonthSelectionTypeWebApi.CalendarMonth, fixture.TeamId);

			// The controller answers a failure of the core with the bookings it could get: the answer must be complete.
			Assert.True(bookings.CouldBeGeneratedForAllStaff);
			Assert.Equal(new[] { fixture.ErikaId, fixture.ErikaId }, bookings.TimeBookings.Select(booking => booking.Staff.Id));
		}

		[Fact]
		public async Task StartupLeavesTheModuleOffWithoutValidLicence()
		{
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebStaffGrouping));
		}
	}
}
