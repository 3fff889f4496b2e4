/*
 * An xUnit class fixture creates one database in a unique temporary folder and loads the Workflow
 * module container. It then seeds a staff member with a Monday-to-Friday 8-hour schedule, a
 * contract, a come and a go booking, and a linked user. The tests share this fixture, resolving
 * cores from the container and controllers carrying the fixture's principal. Together they
 * exercise global settings, custom absence types, deletion and supplement requests, day overviews,
 * tasks, leave validation, hub pushes and startup licensing. Because the database is shared, each
 * test finds its own workflows by id with Contains rather than counting results.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Hubs;
using IXSALIA.TMWeb.TMWebApi.Hubs.Workflow;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebException.Workflow;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow.Absence;
using IXSALIA.TMWeb.TMWebModel.Workflow.TimeBooking.Supplement;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.Workflow.Extension;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Core.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Core.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.Model.StateChange;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Absence.Custom;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Overview;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Controller.TimeBooking;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Hubs;
using Microsoft.AspNet.SignalR;
using SqlServer.Sqlite;
using Xunit;

namespace Workflow.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the Workflow module container loaded (behind the licence check) and
	/// its hub observer subscribed as the StartupExtension does: the user erika of a staff member working 8 hours from Monday
	/// to Friday who came at 8:00 and went at 16:30 on a Tuesday.
	/// </summary>
	public sealed class WorkflowFixture : IDisposable
	{
		/// <summary>
		/// A "N"-formatted GUID gives a folder name of 32 hex digits without hyphens, so separate
		/// runs never share a database. Dispose deletes the folder recursively.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Workflow.Tests." + Guid.NewGuid().ToString("N"));

		public WorkflowFixture()
		{
			Directory.CreateDirectory(folder);
			// This must come before the database is created and the container is loaded, so
			// anything that reads DataDirectory sees the temporary folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebWorkflow);
			// Registers the user id provider with SignalR's global resolver, which the hub
			// connection in the push test depends on.
			GlobalHost.DependencyResolver.Register(typeof(IUserIdProvider), () => new UserIdProvider());
			using (var resolver = DependencyResolving.GetResolver())
			{
				// Without this subscription, workflow change events would not reach the hub, and
				// the push test would receive nothing.
				resolver.Resolve<WorkflowChangeEventAggregator>().SubscribeMany(new IObserver<IEnumerable<WorkflowChangedEvent>>[] { new ObserverForWorkflowHubConnector() });
				// Blocking on Result is used because a constructor cannot await. The resolver is
				// disposed once seeding ends.
				StaffId = resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 1, Forename = "Erika", Surname = "Muster" }).Result.Id;
				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				// Assigns the 8-hour working day to Monday through Friday, which includes the
				// Tuesday of BookedDay.
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				var contractId = contracts.CreateContractAsync(contract).Result.ContractId;
				// The assignment starts one month before BookedDay, so the contract covers the
				// booked Tuesday.
				contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = StaffId, ContractId = contractId, StartOfAssignment = new Date(BookedDay.DateTime.AddMonths(-1)) }).Wait();
				// Item1 is the booking type and Item2 the hour of BookedDay: 8.0 gives 08:00 and
				// 16.5 gives 16:30. Client, server and calculation timestamps are the same.
				// BookingIds[0] is the come booking and BookingIds[1] the go booking.
				BookingIds = new[] { (BookingType.Come, 8.0), (BookingType.Go, 16.5) }.Select(booking =>
				{
					var timestamp = new DateTimeOffset(BookedDay.DateTime.AddHours(booking.Item2));
					return resolver.Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = StaffId, BookingType = booking.Item1, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp }).Result.Id;
				}).ToArray();
				// The user is added straight to the entity context. Its Id is read only after
				// SaveChanges has stored it.
				var user = resolver.Resolve<TMWebEntities>().User.Add(new User { UserName = "erika", SecurityStamp = "stamp" });
				resolver.Resolve<TMWebEntities>().SaveChanges();
				UserId = user.Id;
				resolver.Resolve<IStaffCore>().ConnectUserWithStaffIfStaffNotConnectedToAUserAsync(UserId, StaffId).Wait();
			}
		}

		public long StaffId { get; }

		public long UserId { get; }

		public long[] BookingIds { get; }

		/// <summary>
		/// (DayOfWeek + 5) % 7 counts the days back to the latest Tuesday: Tuesday gives 0, Friday
		/// gives (5+5)%7 = 3, and Monday gives 6. Fourteen more days then land on a Tuesday two
		/// weeks before that one. As a property initializer, it is set before the constructor body
		/// uses it.
		/// </summary>
		public Date BookedDay { get; } = new Date(DateTime.Today.AddDays(-14 - ((int)DateTime.Today.DayOfWeek + 5) % 7));

		/// <summary>
		/// Builds a new principal on each access, whose NameIdentifier claim is erika's user id.
		/// Controllers and the hub connection act as erika through it.
		/// </summary>
		public ClaimsPrincipal User => new ClaimsPrincipal(new ClaimsIdentity(new[] { new System.Security.Claims.Claim(ClaimTypes.NameIdentifier, UserId.ToString()) }, "Test"));

		public void Dispose() => Directory.Delete(folder, true);
	}

	public class WorkflowTests : IClassFixture<WorkflowFixture>
	{
		private readonly WorkflowFixture fixture;

		public WorkflowTests(WorkflowFixture fixture) => this.fixture = fixture;

		/// <summary>
		/// Each call takes a new resolver from DependencyResolving.
		/// </summary>
		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		/// <summary>
		/// Resolves the controller and sets User, so requests run as the fixture's user.
		/// </summary>
		private T Controller<T>() where T : System.Web.Http.ApiController
		{
			var controller = Resolve<T>();
			controller.User = fixture.User;
			return controller;
		}

		/// <summary>
		/// Creates a single-day overtime compensation request inDays from today. Callers pass 5, 10
		/// and 12, so the requests fall on different dates.
		/// </summary>
		private Task<OvertimeCompensationWorkflowDto> CreateOvertimeCompensationAsync(int inDays)
			=> Resolve<IOvertimeCompensationAbsenceWorkflowCore>().CreateAsync(new CreateOvertimeCompensationWorkflowDto { CreatorId = fixture.StaffId, Started = DateTimeOffset.Now, Dates = new DateFrame(new Date(DateTime.Today.AddDays(inDays))) });

		[Fact]
		public async Task GlobalSettingsAreSavedButApprovalStepsNeedTheRoleLicence()
		{
			var controller = Controller<GlobalWorkflowSettingsController>();
			var settings = await controller.GetAsync();
			settings.Absence.Leave.IsEnabled = false;
			Assert.False((await controller.SetAsync(new PostGlobalWorkflowSettingsBindingModel { TimeBooking = settings.TimeBooking, Absence = settings.Absence })).Absence.Leave.IsEnabled);
			// Disabling leave removes CreateLeaveAbsence from the activated workflow types.
			Assert.DoesNotContain(WorkflowType.CreateLeaveAbsence, await Resolve<IGlobalWorkflowSettingsCore>().GetActivatedWorkflowTypesAsync());

			settings.Absence.Leave.IsEnabled = true;
			settings.TimeBooking.Delete.IsApprovalActivated = true;
			// Turning on approval for booking deletions is refused with the
			// missing-distribution-module exception. It is then switched back off so the remaining
			// settings can be saved.
			await Assert.ThrowsAsync<GlobalWorkflowSettingsInvalidBecauseOfMissingDistributionModuleException>(() => controller.SetAsync(new PostGlobalWorkflowSettingsBindingModel { TimeBooking = settings.TimeBooking, Absence = settings.Absence }));
			settings.TimeBooking.Delete.IsApprovalActivated = false;
			await controller.SetAsync(new PostGlobalWorkflowSettingsBindingModel { TimeBooking = settings.TimeBooking, Absence = settings.Absence });
			// Saving leave as enabled again restores its workflow type, leaving the shared
			// settings as the other tests expect.
			Assert.Contains(WorkflowType.CreateLeaveAbsence, await Resolve<IGlobalWorkflowSettingsCore>().GetActivatedWorkflowTypesAsync());
		}

		[Fact]
		public async Task CustomAbsenceTypeIsListedEditedAndRequestedAndThenNoLongerEditable()
		{
			var types = Controller<CustomWorkflowTypeController>();
			var type = await types.PostCustomAbsenceWorkflowTypesAsync(new BaseCustomWorkflowTypeBindingModel { Name = "Dienstreise" });
			Assert.Contains(await types.GetCustomAbsenceWorkflowTypesAsync(), listed => listed.Id == type.Id && listed.Name == "Dienstreise");
			// The new type stays editable and can be renamed until a request uses it.
			Assert.True((await types.PostIsCustomAbsenceWorkflowTypeEditableAsync(type.Id)).IsManipulable);
			type.Name = "Dienstgang";
			Assert.Equal("Dienstgang", (await types.SaveCustomAbsenceWorkflowTypeAsync(type.Id, type)).Name);

			var requests = Resolve<ICustomAbsenceWorkflowCore>();
			var request = await requests.CreateAsync(new CreateCustomAbsenceWorkflowDto { CreatorId = fixture.StaffId, Started = DateTimeOffset.Now, Dates = new DateFrame(new Date(DateTime.Today.AddDays(3))), CustomWorkflowTypeId = type.Id }, default);

			Assert.Equal(WorkflowStateType.InProgress, request.State);
			Assert.Equal(type.Id, (await requests.GetAsync(request.Id, default)).CustomWorkflowType.Id);
			// Once an in-progress request refers to the type, it reports as not manipulable and
			// saving it throws.
			Assert.False((await types.PostIsCustomAbsenceWorkflowTypeEditableAsync(type.Id)).IsManipulable);
			await Assert.ThrowsAsync<CustomWorkflowTypeCanNotBeEditedException>(() => types.SaveCustomAbsenceWorkflowTypeAsync(type.Id, type));
		}

		[Fact]
		public void CustomAbsenceRequestIsValidWithUpTo168Hours()
		{
			// Validates only the NumberOfHours property. 168 hours passes and 169 fails, so the
			// limit is inclusive at 168.
			var context = new ValidationContext(new CreateCustomAbsenceWorkflowBindingModel()) { MemberName = nameof(CreateCustomAbsenceWorkflowBindingModel.NumberOfHours) };

			Assert.True(Validator.TryValidateProperty(TimeSpan.FromHours(168), context, new List<ValidationResult>()));
			Assert.False(Validator.TryValidateProperty(TimeSpan.FromHours(169), context, new List<ValidationResult>()));
		}

		[Fact]
		public async Task DeletionOfABookingIsRequestedNoLongerOfferedAndConcluded()
		{
			var controller = Controller<DeleteTimeBookingsWorkflowController>();
			var created = await controller.CreateAsync(new CreateDeleteTimeBookingsWorkflowBindingModel { TimeBookings = new[] { fixture.BookingIds[1] }, Reason = "zu spät gegangen" });
			// Deconstructs the bookings still offered for a new deletion request and the working
			// day they belong to.
			var (offered, workingDay) = await Resolve<IDeleteTimeBookingsWorkflowCore>().GetPossibleTimeBookingsForWorkflowCreationAsync(fixture.StaffId, fixture.BookedDay);

			Assert.True(workingDay.IsValid);
			// With the go booking already in a deletion request, only the come booking is offered.
			Assert.Equal(new[] { fixture.BookingIds[0] }, offered.Select(booking => booking.Id));
			await controller.ConcludeWorkflowAsync(created.Id, new PerformWorkflowConclusionBindingModel { ResultType = WorkflowResultType.Accepted });
			var concluded = await controller.GetSingleAsync(created.Id);
			Assert.Equal((WorkflowStateTypeWebApi.Concluded, WorkflowResultTypeWebApi.Accepted), (concluded.State, concluded.ResultType.Value));
			// After acceptance, the concluded workflow still lists the go booking it was created
			// for.
			Assert.Equal(fixture.BookingIds[1], concluded.TimeBookings.Single().Id);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(21)]
		public async Task DeletionRequestNeedsOneToTwentyBookings(int count)
		{
			// Both 0 and 21 fall outside one to twenty. The ids 1 to count need not exist, since
			// the count alone must cause the refusal.
			await Assert.ThrowsAsync<DeleteTimeBookingsWorkflowInvalidException>(() => Resolve<IDeleteTimeBookingsWorkflowCore>().CreateAsync(new CreateDeleteTimeBookingsWorkflowDto { CreatorId = fixture.StaffId, TimeBookings = Enumerable.Range(1, count).Select(id => (long)id).ToList() }));
		}

		[Fact]
		public async Task SupplementRequestIsRejectedOnlyWithAReasonAndNotReviewedWithoutAReviewStep()
		{
			var controller = Controller<SupplementTimeBookingWorkflowController>();
			// Requests a go booking at 12:00 on the booked Tuesday, as erika through the
			// controller.
			var created = await controller.CreateAsync(new CreateSupplementTimeBookingsWorkflowBindingModel { SupplementDate = new PostDateBindingModel { Year = fixture.BookedDay.Year, Month = fixture.BookedDay.Month, Day = fixture.BookedDay.Day }, TimeBookings = new[] { new TimeBookingOfWorkflowToSupplementBindingModel { Timestamp = new DateTimeOffset(fixture.BookedDay.DateTime.AddHours(12)), BookingType = SupplementedBookingTypeWebApi.Go } } });
			Assert.Contains(await Resolve<ISupplementTimeBookingsWorkflowCore>().GetAsync(fixture.StaffId, fixture.BookedDay), workflow => workflow.Id == created.Id);

			// Without a review step, approving violates the lifecycle. Rejecting without a reason
			// is refused.
			await Assert.ThrowsAsync<WorkflowStateChangeViolatesAgainstLifecycleException>(() => controller.ApproveWorkflowAsync(created.Id, new PerformWorkflowReviewBindingModel { ResultType = WorkflowReviewResultTypeWebApi.Successful }));
			await Assert.ThrowsAsync<MissingExplanationForWorkflowStateChangeException>(() => controller.ConcludeWorkflowAsync(created.Id, new PerformWorkflowConclusionBindingModel { ResultType = WorkflowResultType.Rejected }));
			// Neither refused attempt changes the state, which stays InProgress until a rejection
			// with a reason concludes it.
			Assert.Equal(WorkflowStateTypeWebApi.InProgress, (await controller.GetSingleAsync(created.Id)).State);
			await controller.ConcludeWorkflowAsync(created.Id, new PerformWorkflowConclusionBindingModel { ResultType = WorkflowResultType.Rejected, Reason = "war da" });
			var rejected = await controller.GetSingleAsync(created.Id);
			Assert.Equal((WorkflowStateTypeWebApi.Concluded, WorkflowResultTypeWebApi.Rejected, "war da"), (rejected.State, rejected.ResultType.Value, rejected.ResultReason));
		}

		[Fact]
		public async Task WorkingDayOverviewListsItsWorkflowsButNoTaskForAUserWithoutRights()
		{
			var day = new PostDateBindingModel { Year = fixture.BookedDay.Year, Month = fixture.BookedDay.Month, Day = fixture.BookedDay.Day };
			// Uses 13:00 so this go booking differs from the 12:00 one that another test adds on
			// the same day.
			var created = await Controller<SupplementTimeBookingWorkflowController>().CreateAsync(new CreateSupplementTimeBookingsWorkflowBindingModel { SupplementDate = day, TimeBookings = new[] { new TimeBookingOfWorkflowToSupplementBindingModel { Timestamp = new DateTimeOffset(fixture.BookedDay.DateTime.AddHours(13)), BookingType = SupplementedBookingTypeWebApi.Go } } });

			var overview = await Controller<TimeBookingWorkflowController>().GetWorkflowOveriewForCompletingTimeBookingsOfWorkingDayAsync(new GetWorkflowOverviewForWorkingDayParametersBindingModel { StaffId = fixture.StaffId, WorkingDay = day });

			// The workflow appears in the day's overview, but erika gets no task for it and no
			// booking workflow is offered.
			Assert.Contains(overview.SupplementTimeBookingsWorkflow, workflow => workflow.Id == created.Id && !workflow.IsTaskAvailable);
			Assert.False(overview.IsAnyTimeBookingWorkflowAvailable);
		}

		[Fact]
		public async Task OwnWorkflowsAreListedAndOpenOnesGiveAConcludeTask()
		{
			var created = await CreateOvertimeCompensationAsync(5);
			// The configuration grants the Conclude task on one's own overtime compensation
			// requests. The open request then yields a task whose next state is Concluded.
			var tasks = await Resolve<IWorkflowTaskCore>().GetOwnTasksAsync(fixture.StaffId, new[] { new GetWorkflowsOfTypeForGeneratingTasksConfigurationDto { Type = WorkflowType.CreateOvertimeCompensationAbsence, AccessRightsForTaskTypes = new[] { new AccessRightsForWorkflowTaskTypeDto { WorkflowTaskType = WorkflowTaskType.Conclude, Self = true } } } });

			Assert.Contains(await Controller<WorkflowController>().GetOverviewOfMyWorkflowsAsync(), workflow => workflow.Id == created.Id);
			Assert.Contains(tasks, task => task.Workflow.Id == created.Id && task.NextState == WorkflowStateType.Concluded);
		}

		[Fact]
		public async Task LeaveAndOvertimeCompensationRequestsAreCreatedForTheCreator()
		{
			// Two dates from 7 to 8 days ahead, counted as full days, give 2 expected leave days.
			var leave = await Resolve<ILeaveAbsenceWorkflowCore>().CreateAsync(new CreateLeaveAbsenceWorkflowDto { CreatorId = fixture.StaffId, Started = DateTimeOffset.Now, Dates = new DateFrame(new Date(DateTime.Today.AddDays(7)), new Date(DateTime.Today.AddDays(8))), DayEvaluation = LeaveDayAppraisalForWorkflowType.Full, ExpectedLeaveDays = 2 });
			var overtime = await CreateOvertimeCompensationAsync(10);

			Assert.Equal((WorkflowType.CreateLeaveAbsence, 2.0, fixture.StaffId), (leave.Type, (await Resolve<ILeaveAbsenceWorkflowCore>().GetAsync(leave.Id)).ExpectedLeaveDays, leave.StaffId));
			Assert.Equal((WorkflowType.CreateOvertimeCompensationAbsence, fixture.StaffId), (overtime.Type, (await Resolve<IOvertimeCompensationAbsenceWorkflowCore>().GetAsync(overtime.Id)).StaffId));
		}

		/// <summary>More leave days than the dates hold (full or half days) or a first date before last month is refused.</summary>
		[Theory]
		[InlineData(7, 3.0, LeaveDayAppraisalForWorkflowType.Full)]
		[InlineData(7, 1.5, LeaveDayAppraisalForWorkflowType.Half)]
		[InlineData(-70, 1.0, LeaveDayAppraisalForWorkflowType.Full)]
		public async Task LeaveRequestBeyondItsDatesOrTooFarBackIsRefused(int inDays, double leaveDays, LeaveDayAppraisalForWorkflowType dayEvaluation)
		{
			// The dates are first and the next day, so full days hold 2 and half days hold 1. The
			// rows ask for 3 full days, 1.5 half days, or a first date 70 days back, which is
			// before last month.
			var first = new Date(DateTime.Today.AddDays(inDays));
			await Assert.ThrowsAsync<LeaveAbsenceWorkflowInvalidException>(() => Resolve<ILeaveAbsenceWorkflowCore>().CreateAsync(new CreateLeaveAbsenceWorkflowDto { CreatorId = fixture.StaffId, Started = DateTimeOffset.Now, Dates = new DateFrame(first, new Date(first.DateTime.AddDays(1))), DayEvaluation = dayEvaluation, ExpectedLeaveDays = leaveDays }));
		}

		[Fact]
		public async Task AddedAndEditedWorkflowsArePushedToTheConnectedCreator()
		{
			// the pushes run on background tasks, possibly at the same time
			var received = new ConcurrentQueue<string>();
			// Records the name of each client method the hub invokes for erika. Disposing the
			// connection ends it before the assertions.
			using (GlobalHost.ConnectionManager.Connect<WorkflowHub>(fixture.User, (method, args) => received.Enqueue(method)))
			{
				var created = await CreateOvertimeCompensationAsync(12);
				await Resolve<IWorkflowStateChangeCore>().ConcludeAsync(new PerformWorkflowConclusionDto { WorkflowId = created.Id, Issuer = fixture.StaffId, ResultType = WorkflowResultType.Accepted });
				// Polls at most 100 times with 50 ms pauses, about 5 seconds, and stops as soon as
				// both an added and an edited push arrive.
				for (var wait = 0; wait < 100 && !(received.Contains("ReceiveAddedWorkflows") && received.Contains("ReceiveEditedWorkflows")); wait++)
				{
					await Task.Delay(50);
				}
			}

			Assert.Contains("ReceiveAddedWorkflows", received);
			Assert.Contains("ReceiveEditedWorkflows", received);
		}

		[Fact]
		public async Task WorkflowStartupLeavesTheModuleOffWithoutValidLicence()
		{
			// Even though the fixture loaded the module container, startup without a valid licence
			// leaves the Workflow module inactive.
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebWorkflow));
		}

		[Fact]
		public void ActivationMakesTheWorkflowRightsUsable()
		{
			// Invokes the private static UpdateUsableEntities through reflection, with a null
			// target and no arguments, so the workflow rights become usable.
			typeof(StartupExtension).GetMethod("UpdateUsableEntities", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);

			Assert.Contains(UserRightType.SeeOwnWorkflowTasks, UsableEntities.UsableRights);
		}
	}
}
