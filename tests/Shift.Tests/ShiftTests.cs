/*
 * Runs the shift module against a SQLite database in a temporary folder. The fixture loads the
 * module's container, subscribes its observers through reflection and raises the staff limit. Each
 * test builds its own shift schedule and shift worker through the helpers, using a schedule number
 * that also serves as staff number. Because all tests share one database and schedule numbers must
 * be unique, each test picks a number no other test uses. Everything is dated from Start, the
 * first Monday of last month, so days relative to Start have known weekdays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeModelCalendar;
using IXSALIA.TMWeb.TMWebApi.Controllers.TimeModelCalendar;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebException.Shift;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebShift.Extension;
using IXSALIA.TMWeb.TMWebShift.Extension.Core;
using IXSALIA.TMWeb.TMWebShift.Extension.Core.License;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.License;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.Controller;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using SqlServer.Sqlite;
using Xunit;

namespace Shift.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the Shift module container loaded and its observers subscribed, as the
	/// module's StartupExtension does behind the licence check.
	/// </summary>
	public sealed class ShiftFixture : IDisposable
	{
		/// <summary>
		/// A fresh GUID in the folder name keeps this fixture's database apart from other runs.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Shift.Tests." + Guid.NewGuid().ToString("N"));

		public ShiftFixture()
		{
			Directory.CreateDirectory(folder);
			// Set before the database is created, so the DataDirectory placeholder in connection
			// strings points into this folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			// Loads the shift module's registrations into the default container before the
			// observer subscription below, which receives that container.
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebShift);
			// SubscribeObservers is private and static and takes the container as its only
			// argument. If it is renamed, GetMethod returns null and Invoke throws.
			typeof(StartupExtension).GetMethod("SubscribeObservers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { UnityConfig.DefaultContainer });
			// more staff than the three allowed without a staff restriction licence (its Feature1 sets this limit)
			DependencyResolving.GetResolver().Resolve<IRestrictionCore>().StaffAmountRestrictionHolder.SetLimit(100);
		}

		public void Dispose() => Directory.Delete(folder, true);
	}

	public class ShiftTests : IClassFixture<ShiftFixture>
	{
		/// <summary>The first Monday of last month: contracts and shift groups start there.</summary>
		private static readonly Date Start = FirstMonday();

		/// <summary>
		/// Resolves each service from a newly obtained resolver.
		/// </summary>
		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		private static Date FirstMonday()
		{
			// Counts from the first of last month. (8 − DayOfWeek) % 7 is the number of days to
			// the next Monday, or 0 on a Monday: Sunday gives 1, Monday 0, Wednesday 5. A month
			// starting on a Wednesday therefore yields the 6th.
			var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
			return new Date(first.AddDays((8 - (int)first.DayOfWeek) % 7));
		}

		/// <summary>
		/// Splits a Date into the binding model's year, month and day fields.
		/// </summary>
		private static PostDateBindingModel Post(Date date) => new PostDateBindingModel { Year = date.Year, Month = date.Month, Day = date.Day };

		/// <summary>
		/// Booking frames lie on whole hours; minutes keep their default.
		/// </summary>
		private static PostClockTimeFrameBindingModel Frame(int from, int to)
			=> new PostClockTimeFrameBindingModel { Start = new PostShortTimeBindingModel { Hour = from }, End = new PostShortTimeBindingModel { Hour = to } };

		/// <summary>A shift schedule whose one group works the 8-hour early shift every day from <see cref="Start"/>.</summary>
		private static async Task<(long Schedule, long Group, long EarlyShift, long Sequence)> CreateScheduleAsync(long number)
		{
			// Builds in dependency order: the daily work schedule, the early shift referring to
			// it, a seven-day sequence filled with the early shift, then a group running that
			// sequence from Start.
			var controller = Resolve<ShiftScheduleController>();
			var schedule = await controller.CreateAsync(new CreateShiftScheduleBindingModel { Number = number, Name = "Schichtplan " + number });
			var work = await controller.CreateDailyWorkScheduleAsync(schedule.Id, new PostDailyWorkScheduleOfShiftScheduleBindingModel { Name = "Früh", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) });
			var early = await controller.CreateDailyShiftScheduleAsync(schedule.Id, new PostDailyShiftScheduleBindingModel { Number = 1, Name = "Frühschicht", ShortName = "F", Color = Color.Yellow, BookingTimeFrame = Frame(6, 14), DailyWorkScheduleId = work.Id });
			// The sequence is created empty with a duration of 7, then edited to hold the early
			// shift at positions 1 to 7, one per day.
			var sequence = await controller.CreateShiftSequenceDefinitionAsync(schedule.Id, new PostShiftSequenceDefinitionBindingModel { Number = 1, Name = "Woche", SequenceDuration = 7 });
			await controller.EditShiftSequenceDefinitionAsync(schedule.Id, sequence.Id, new PutShiftSequenceDefinitionBindingModel { Number = 1, Name = "Woche", SequenceDuration = 7, ShiftSequence = Enumerable.Range(1, 7).Select(position => new EditShiftSequenceItemBindingModel { Position = position, DailyShiftScheduleId = early.Id }).ToList() });
			var group = await controller.CreateShiftGroupAsync(schedule.Id, new CreateShiftGroupBindingModel { Number = 1, Name = "A" });
			await controller.EditShiftGroupAsync(schedule.Id, group.Id, new EditShiftGroupBindingModel { Number = 1, Name = "A", ShiftSequenceDefinitionId = sequence.Id, SequenceStartDate = Post(Start) });
			// Returns the ids the tests address; the group is the only one in its schedule.
			return (schedule.Id, group.Id, early.Id, sequence.Id);
		}

		/// <summary>A shift worker (the limit raised by one, as a licence's Feature1 would) under a contract with the shift schedule.</summary>
		private static async Task<long> CreateShiftWorkerAsync(long number, long shiftScheduleId)
		{
			// The staff number equals the given number, so it must be unique across tests, as the
			// schedule numbers are.
			var staffId = (await Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = number, Forename = "Erika", Surname = "Schicht" + number })).Id;
			var licenses = Resolve<IStaffShiftLicenseCore>();
			// Sets the shift worker limit to the current number of shift workers plus one, making
			// room for exactly this staff member whatever an earlier test left the limit at.
			Resolve<IRestrictionCore>().ShiftRestrictionHolder.SetLimit(await licenses.GetAmountOfShiftWorkersAsync() + 1);
			// The staff member becomes a shift worker before the contract with the shift schedule
			// is assigned. Once it is assigned, turning the flag off is refused.
			await licenses.SetAsync(new SetStaffShiftLicenseSettingsDto { StaffId = staffId, IsShiftWorker = true });
			var contracts = Resolve<IContractCore>();
			// The default contract is the template: it is renamed, given the shift schedule and no
			// premium regulation, stored as a new contract and assigned from Start.
			var contract = await contracts.GetDefaultContractAsync();
			contract.Name = "Schicht " + number;
			contract.ShiftScheduleId = shiftScheduleId;
			contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
			var contractId = (await contracts.CreateContractAsync(contract)).ContractId;
			await contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = staffId, ContractId = contractId, StartOfAssignment = Start });
			return staffId;
		}

		/// <summary>
		/// Assigns the staff member to the group from <see cref="Start"/> and waits (up to 20 s) until the module's observer has
		/// recalculated the time balances from there, so that no test writes to the database while that recalculation does.
		/// </summary>
		private static async Task<GetShiftGroupAssignmentBindingModel> AssignAsync(long staffId, long scheduleId, long groupId)
		{
			var assignment = await Resolve<ShiftGroupAssignmentController>().CreateAssignmentAsync(new CreateShiftGroupAssignmentBindingModel { StaffId = staffId, ShiftScheduleId = scheduleId, ShiftGroupId = groupId, StartOfAssignment = Post(Start) });
			// Polls every 200 ms for up to 100 attempts, about 20 seconds, until a time balance
			// entry for Start exists. On timeout it returns without throwing. A refused assignment
			// throws from CreateAssignmentAsync before any polling.
			for (int attempt = 0; attempt < 100 && !(await GetBalancesOfStartAsync(staffId)).Any(); attempt++)
			{
				await Task.Delay(200);
			}

			return assignment;
		}

		/// <summary>
		/// Reads the entries of the one-day frame from Start to Start; an empty array means no
		/// balance for that day has been written yet.
		/// </summary>
		private static async Task<TimeBalanceEntryDto[]> GetBalancesOfStartAsync(long staffId)
			=> (await Resolve<ITimeBalanceDataAccessor>().GetTimeBalanceEntriesForWorkingDaysAsync(new DateFrame(Start, Start), staffId)).ToArray();

		[Fact]
		public async Task ShiftScheduleIsModelledCopiedAndDeleted()
		{
			var (scheduleId, groupId, earlyShiftId, sequenceId) = await CreateScheduleAsync(1);
			var controller = Resolve<ShiftScheduleController>();

			var schedule = await controller.GetSingleAsync(scheduleId);
			// the day off every new schedule gets, and the early shift's working day
			Assert.Equal(2, schedule.DailyWorkSchedules.Count());
			Assert.Contains(schedule.DailyWorkSchedules, x => x.Name == "Früh");
			// The schedule has exactly the early shift, and its group is completely configured
			// with the created sequence.
			Assert.Equal(earlyShiftId, schedule.DailyShiftSchedules.Single().Id);
			Assert.Equal(sequenceId, (await controller.GetShiftGroupAsync(scheduleId)).Single(x => x.IsCompletelyConfigured).ShiftSequenceDefinition.Id);

			// A copy under number 2 takes the group with it. Deleting the copy removes it from the
			// listing.
			var copy = await controller.CopyShiftScheduleAsync(scheduleId, new CopyShiftScheduleBindingModel { Number = 2, Name = "Kopie" });
			Assert.Single((await controller.GetSingleAsync(copy.Id)).ShiftGroups);
			await controller.DeleteShiftScheduleAsync(copy.Id);
			Assert.DoesNotContain(await controller.GetAllAsync(), x => x.Id == copy.Id);
		}

		[Fact]
		public async Task SequenceSettingsRefuseADailyShiftScheduleOfAnotherSchedule()
		{
			// Schedules 3 and 4 each have their own early shift. Naming schedule 4's shift in
			// schedule 3's Saturday setting is refused as not found.
			var (scheduleId, _, _, _) = await CreateScheduleAsync(3);
			var (_, _, otherEarlyShiftId, _) = await CreateScheduleAsync(4);

			await Assert.ThrowsAsync<DailyShiftScheduleNotFoundException>(() => Resolve<ShiftScheduleController>().SetSequenceDefinitionSettingsAsync(scheduleId, new SetShiftSequenceDefinitionSettingsBindingModel { Weekdays = new ShiftSequenceDefinitionWeekdaySettingsBindingModel { Saturday = true, DailyShiftScheduleId = otherEarlyShiftId } }));
		}

		[Fact]
		public async Task StaffIsAssignedToAShiftGroup()
		{
			var (scheduleId, groupId, _, _) = await CreateScheduleAsync(10);
			var staffId = await CreateShiftWorkerAsync(10, scheduleId);
			var controller = Resolve<ShiftGroupAssignmentController>();

			// The new group is the only selectable one in its schedule.
			Assert.Equal(groupId, (await controller.GetSelectableShiftGroupsAsync(new GetSelectableShiftGroupsParametersBindingModel { ShiftScheduleId = scheduleId })).Single().Id);
			var assignment = await AssignAsync(staffId, scheduleId, groupId);

			Assert.Equal(groupId, (await controller.GetAssignmentsForShiftScheduleAndStaffAsync(scheduleId, staffId)).Single().ShiftGroup.Id);
			Assert.Equal(assignment.Id, (await controller.GetSingleAssignmentAsync(assignment.Id)).Id);
			// A second assignment of the same staff member to the same group from the same date is
			// refused.
			await Assert.ThrowsAsync<ShiftGroupAssignmentAlreadyExistingException>(() => AssignAsync(staffId, scheduleId, groupId));
		}

		[Fact]
		public void AssigningForASingleDateChecksTheAccessToTheStaff()
		{
			// Reads the attribute of the method's first parameter by reflection; no database is
			// involved.
			var parameter = typeof(ShiftGroupAssignmentController).GetMethod(nameof(ShiftGroupAssignmentController.AssignForSingleDateAsync)).GetParameters()[0];

			// The attribute maps the model to the resources whose access is checked: here the
			// single pair of Staff and the model's StaffId 10.
			var resources = parameter.GetCustomAttribute<AccessResourceAttribute>().GetResources(new AssignForSingleDateParametersBindingModel { StaffId = 10 });

			Assert.Equal(new KeyValuePair<ResourceType, long>(ResourceType.Staff, 10), Assert.Single(resources));
		}

		[Fact]
		public async Task AssigningAShiftGroupRecalculatesTheTimeBalancesWithTheShiftsWorkSchedule()
		{
			var (scheduleId, groupId, _, _) = await CreateScheduleAsync(20);
			var staffId = await CreateShiftWorkerAsync(20, scheduleId);
			await AssignAsync(staffId, scheduleId, groupId);

			// Start, a Monday, gets the 8 allocated hours of the early shift's daily work schedule
			// once the group assignment is in place.
			Assert.Equal(TimeSpan.FromHours(8), (await GetBalancesOfStartAsync(staffId)).Single().AllocatedTime);
		}

		[Fact]
		public async Task TimeModelCalendarShowsTheShiftOfEachDay()
		{
			var (scheduleId, groupId, earlyShiftId, sequenceId) = await CreateScheduleAsync(30);
			var staffId = await CreateShiftWorkerAsync(30, scheduleId);
			await AssignAsync(staffId, scheduleId, groupId);
			// The first seven days from Start. Each is expected to show the group and the early
			// shift, since the sequence holds that shift at every position.
			var days = new DateFrame(Start, Start.AddDays(6));
			var evaluated = (await Resolve<IWorkingDayCalculationCompositionCore>().GetEvaluatedWorkingDaysAsync(staffId, days)).ToList();
			var calendar = new TimeModelCalendarBindingModel { WorkingDays = evaluated.Select(x => new WorkingDayOfTimeModelCalendarBindingModel { Date = new GetDateBindingModel(x.Date) }).ToList() };

			// Extend fills the calendar's schedules, sequence definitions, and each day's group
			// and shift from the evaluated days of the staff member.
			Resolve<IShiftExtensionForTimeModelCalendarController>().Extend(new TimeModelCalendarSettingsBindingModel { StaffId = staffId }, calendar, evaluated);

			Assert.Equal(scheduleId, calendar.ShiftSchedules.Single().Id);
			Assert.Equal(sequenceId, calendar.ShiftSequenceDefinitions.Single().Id);
			Assert.All(calendar.WorkingDays, day => Assert.Equal((groupId, earlyShiftId), (day.ShiftGroupId.Value, day.DailyShiftScheduleId.Value)));
		}

		[Fact]
		public async Task ShiftWorkersAreLimitedByTheLicenceAndStayShiftWorkersUnderAShiftContract()
		{
			var (scheduleId, _, _, _) = await CreateScheduleAsync(40);
			var staffId = await CreateShiftWorkerAsync(40, scheduleId);
			var otherId = (await Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 41, Forename = "Max", Surname = "Tag" })).Id;
			var licenses = Resolve<IStaffShiftLicenseCore>();
			// Sets the limit to the current number of shift workers, leaving no room.
			// CreateShiftWorkerAsync raises it again for later tests.
			Resolve<IRestrictionCore>().ShiftRestrictionHolder.SetLimit(await licenses.GetAmountOfShiftWorkersAsync());

			await Assert.ThrowsAsync<ShiftUserLimitExceededException>(() => licenses.SetAsync(new SetStaffShiftLicenseSettingsDto { StaffId = otherId, IsShiftWorker = true }));
			// The existing worker's contract has a shift schedule, so clearing the flag is refused
			// and the staff member remains a shift worker.
			await Assert.ThrowsAsync<StaffMustBeShiftWorkerIfAssignedToContractWithShiftScheduleException>(() => licenses.SetAsync(new SetStaffShiftLicenseSettingsDto { StaffId = staffId, IsShiftWorker = false }));
			Assert.True((await licenses.GetAsync(staffId)).IsShiftWorker);
		}

		[Theory]
		[InlineData(20, 8, 7)]
		[InlineData(6, 14, 6)]
		public async Task SequenceNeedsOneShiftPerDayWithoutOverlappingBookingFrames(int secondFrom, int secondTo, int items)
		{
			// The schedule numbers 70 and 56 come from 50 plus the second frame's start hour, one
			// per case.
			var (scheduleId, _, earlyShiftId, sequenceId) = await CreateScheduleAsync(50 + secondFrom);
			var controller = Resolve<ShiftScheduleController>();
			// The second shift uses the first daily work schedule listed for the schedule.
			var work = (await controller.GetSingleAsync(scheduleId)).DailyWorkSchedules.First();
			// The first case adds a frame from 20 to 8 and places it before an early shift whose
			// frame starts at 6. The second keeps 6 to 14 but lists only six items for a seven-day
			// sequence. Both edits are refused.
			var night = await controller.CreateDailyShiftScheduleAsync(scheduleId, new PostDailyShiftScheduleBindingModel { Number = 2, Name = "Nacht", ShortName = "N", Color = Color.Blue, BookingTimeFrame = Frame(secondFrom, secondTo), DailyWorkScheduleId = work.Id });
			// Position 1 holds the second shift; every other position holds the early shift.
			var sequence = Enumerable.Range(1, items).Select(position => new EditShiftSequenceItemBindingModel { Position = position, DailyShiftScheduleId = position == 1 ? night.Id : earlyShiftId }).ToList();

			await Assert.ThrowsAsync<ShiftSequenceDefinitionNotValidException>(() => controller.EditShiftSequenceDefinitionAsync(scheduleId, sequenceId, new PutShiftSequenceDefinitionBindingModel { Number = 1, Name = "Woche", SequenceDuration = 7, ShiftSequence = sequence }));
		}

		[Fact]
		public void AnEmptySequenceIsNotValidForCalculation()
		{
			// the API stores no sequence without days, so the check is asked directly
			var emptySequence = new CalculationShiftSequenceDefinitionDto { ShiftSequence = new long?[0] };

			Assert.False(Resolve<IShiftConfigurationEvaluationCore>().IsShiftSequenceDefinitionValidForCalculation(emptySequence));
		}

		[Theory]
		[InlineData(ShiftCalenderDayIntersectionTypeWebApi.Start, 80, WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule)]
		[InlineData(ShiftCalenderDayIntersectionTypeWebApi.End, 81, WorkingDayValidityType.Valid)]
		public async Task WeekdayShiftWithoutWorkScheduleMarksTheDayInvalidWhereItsIntersectionMatches(ShiftCalenderDayIntersectionTypeWebApi intersection, long number, WorkingDayValidityType validity)
		{
			// the early shift starts and ends on the flagged Tuesday, so only Start matches; End needs a start on another weekday
			var (scheduleId, groupId, _, _) = await CreateScheduleAsync(number);
			var controller = Resolve<ShiftScheduleController>();
			// This second daily shift schedule has no daily work schedule. The weekday setting
			// below places it on Tuesdays with the given intersection type.
			var withoutWork = await controller.CreateDailyShiftScheduleAsync(scheduleId, new PostDailyShiftScheduleBindingModel { Number = 2, Name = "Ohne", ShortName = "O", Color = Color.Gray, BookingTimeFrame = Frame(6, 14) });
			await controller.SetSequenceDefinitionSettingsAsync(scheduleId, new SetShiftSequenceDefinitionSettingsBindingModel { Weekdays = new ShiftSequenceDefinitionWeekdaySettingsBindingModel { Tuesday = true, DailyShiftScheduleId = withoutWork.Id, IntersectionType = intersection } });
			var staffId = await CreateShiftWorkerAsync(number, scheduleId);
			await AssignAsync(staffId, scheduleId, groupId);

			// Start is a Monday, so the one-day frame at Start plus one day is the Tuesday whose
			// working day definition is checked.
			var tuesday = (await Resolve<IContractAnalysisCore>().GetWorkingDayDefinitionsAsync(new[] { staffId }, new DateFrame(Start.AddDays(1), Start.AddDays(1)))).Single();

			Assert.Equal(validity, tuesday.Validity);
		}

		[Fact]
		public async Task ShiftScheduleNumberIsUniqueAndAScheduleInUseIsNotDeleted()
		{
			var (scheduleId, groupId, _, _) = await CreateScheduleAsync(60);
			await AssignAsync(await CreateShiftWorkerAsync(60, scheduleId), scheduleId, groupId);
			var controller = Resolve<ShiftScheduleController>();

			// Number 60 is already taken by this test's own schedule, so creating another with it
			// is refused. With a worker assigned, the schedule is reported as not removable.
			await Assert.ThrowsAsync<ShiftScheduleNumberAlreadyUsedException>(() => controller.CreateAsync(new CreateShiftScheduleBindingModel { Number = 60, Name = "Doppelt" }));
			Assert.False((await controller.PostGetShiftScheduleRemovabilityWithReasonsAsync(scheduleId)).IsManipulable);
		}

		[Fact]
		public async Task ShiftStartupLeavesTheModuleOffWithoutValidLicence()
		{
			// Without a valid licence, ConfigureAsync leaves the shift module deactivated, even
			// though the fixture loaded its container and observers directly.
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebShift));
		}
	}
}
