/*
 * Drives the program's core services end to end against the shared database the fixture sets up.
 * Each test resolves services from its own dependency resolver, acts through them, and checks the
 * results through the same services or by reading the entity context directly. Background work is
 * awaited with PollAsync, which rereads until a condition holds or 30 seconds pass. Event delivery
 * is watched with two small observers: one completes a task on the first event, the other throws.
 * A failing write is forced by registering a failing staff accessor in a child of the default
 * Unity container, which leaves the default container unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebCore.ChangeHistory;
using IXSALIA.TMWeb.TMWebCore.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Information;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Recovery;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Role;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.RecoveryManagement;
using IXSALIA.TMWeb.TMWebException.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebException.EvaluationParameter;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebException.Role;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.ChangeContext;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Information;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.Activity;
using IXSALIA.TMWeb.TMWebModel.TestData;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.User.Role.Template;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Unity;
using Unity.Injection;
using Xunit;

namespace CoreAreas.Tests
{
	/// <summary>The jobs of the core areas that have no route, resolved from the program's containers over the database it creates.</summary>
	[Collection(CoreAreasCollection.Name)]
	public class CoreAreasTests : IDisposable
	{
		/// <summary>
		/// Handed in by xUnit through the constructor; its UserId, StaffId and Folder are the user,
		/// staff and folder that most tests act on, so data written here is seen by later tests
		/// using the same fixture.
		/// </summary>
		private readonly CoreAreasFixture fixture;
		/// <summary>
		/// xUnit builds a new instance of the test class for each test, so every test gets its own
		/// resolver, which Dispose releases when that test ends.
		/// </summary>
		private readonly IDependencyResolver resolver = DependencyResolving.GetResolver();

		public CoreAreasTests(CoreAreasFixture fixture) => this.fixture = fixture;

		public void Dispose() => resolver.Dispose();

		private T Resolve<T>() => resolver.Resolve<T>();

		/// <summary>
		/// Reads once, then rereads every 100 ms until isDone accepts the value or 30 seconds have
		/// passed. The last value is returned even when it never satisfied isDone, so the caller's
		/// assertions report the failure rather than a timeout exception. For example, if the third
		/// read is done, the loop waits twice, about 200 ms in all.
		/// </summary>
		private static async Task<T> PollAsync<T>(Func<Task<T>> read, Func<T, bool> isDone)
		{
			var watch = Stopwatch.StartNew();
			var value = await read();
			// The elapsed time is checked only after a read, so the value returned after a timeout
			// is the last one read, done or not.
			while (!isDone(value) && watch.Elapsed < TimeSpan.FromSeconds(30))
			{
				await Task.Delay(100);
				value = await read();
			}

			return value;
		}

		/// <summary>Takes the first event it is told of.</summary>
		private sealed class FirstEventObserver<T> : IObserver<T>
		{
			/// <summary>
			/// Stays pending until the first OnNext; tests race it against Task.Delay with
			/// Task.WhenAny to tell whether an event arrived in time.
			/// </summary>
			public TaskCompletionSource<T> Told { get; } = new TaskCompletionSource<T>();
			/// <summary>
			/// TrySetResult lets later events pass without throwing, so only the first event is
			/// kept.
			/// </summary>
			public void OnNext(T value) => Told.TrySetResult(value);
			/// <summary>
			/// Errors and completion are ignored, so only a delivered event can complete the task.
			/// </summary>
			public void OnError(Exception error) { }
			public void OnCompleted() { }
		}

		/// <summary>Fails on every event it is told of.</summary>
		private sealed class FailingObserver<T> : IObserver<T>
		{
			/// <summary>
			/// Throws on every event, so a test can show that the operation being observed still
			/// completes and is stored when an observer fails.
			/// </summary>
			public void OnNext(T value) => throw new InvalidOperationException();
			public void OnError(Exception error) { }
			public void OnCompleted() { }
		}

		/// <summary>The program's staff accessor, whose writing of a staff's activity fails.</summary>
		private sealed class StaffDataAccessorFailingToSetActivity : StaffDataAccessor, IStaffDataAccessor
		{
			/// <summary>
			/// Passes both constructor arguments through to the base accessor unchanged.
			/// </summary>
			public StaffDataAccessorFailingToSetActivity(TMWebEntities entities, Lazy<ILeaveEntitlementDefinitionDataAccessor> leaveEntitlementDefinitions) : base(entities, leaveEntitlementDefinitions) { }
			/// <summary>
			/// The method hides the base one with new, and the class re-implements
			/// IStaffDataAccessor. Calls made through that interface therefore reach this throwing
			/// method, while calls through a StaffDataAccessor reference still reach the base
			/// method.
			/// </summary>
			public new Task<StaffDto> SetStaffActivityAsync(long staffId, bool isActive, CancellationToken cancellationToken = default) => throw new InvalidOperationException();
		}

		[Fact]
		public async Task WithoutAValidMainLicenseNoActivationDigitsAreGivenAndNoKeyIsTaken()
		{
			// the stand-in certificate verifies no licence (README), so only the path without a licence can run
			var activation = Resolve<IActivationCore>();

			// Both activation digit requests are refused with the same exception, as is saving an
			// e-mail activation key.
			Assert.Throws<NoValidMainLicenseException>(() => activation.GetPhoneActivationDigits());
			Assert.Throws<NoValidMainLicenseException>(() => activation.GetEmailActivationDigits());
			await Assert.ThrowsAsync<NoValidMainLicenseException>(() => activation.SaveEmailActivationKeyAsync("000000000000"));
			// After the refused key, the main licence still reads as not activated.
			Assert.False(await activation.IsMainLicenseActivatedAsync());
		}

		[Fact]
		public async Task SystemDiagnosisRunsInTheBackgroundAndIsStored()
		{
			// The start is set one second early so a diagnosis stamped in the same second as the
			// call still counts. Diagnoses stored before the test are excluded by the >=
			// comparison in the poll.
			var started = DateTime.Now.AddSeconds(-1);
			// Not awaited; the diagnosis runs in the background, so its result is polled for
			// below.
			Resolve<ISystemDiagnosisCore>().InitiateSystemDiagnosis(fixture.UserId);

			// Done only when the latest stored diagnosis is at least as new as the start and no
			// diagnosis is still running. While none is stored, diagnosis?.Creation is null, and a
			// lifted comparison with null is false, so polling goes on.
			var stored = await PollAsync(() => Resolve<ISystemDiagnosisPersistanceCore>().GetLatestSystemDiagnosisAsync(), diagnosis => diagnosis?.Creation >= started && !Resolve<ISystemDiagnosisCore>().IsSystemDiagnosisCurrentlyRunning());

			Assert.Equal(fixture.UserId, stored.UserId);
			Assert.True(stored.Completion >= stored.Creation);
			Assert.NotEmpty(stored.Categories);
		}

		[Fact]
		public async Task TestDataAreStoredAsAZipDocumentOfTheUser()
		{
			// The log window covers seven days back through today, with the fixture's folder as
			// the application path.
			var today = DateTime.Today.ToItensoDate();
			await Resolve<ITestDataGenerationCore>().GenerateTestDataAsync(new TestDataGenerationSettingsDto { UserId = fixture.UserId, StartOfLogFiles = today.AddDays(-7), EndOfLogFiles = today, AppPath = fixture.Folder });

			// Single requires exactly one zip document of test data among the user's documents.
			var document = (await Resolve<IUserDocumentCore>().GetUserDocumentsAsync(userId: fixture.UserId)).Single(d => d.Type == UserDocumentType.ZipFileOfTestData);
			Assert.Equal("Testdaten.zip", document.OriginalName);
		}

		[Fact]
		public async Task GlobalEvaluationParametersHoldFromTheFirstDayOfTheirValidityPeriod()
		{
			// The first day lies a month ahead, so the day before it is still governed by the
			// settings already in force.
			var firstDay = DateTime.Today.AddMonths(1).ToItensoDate();
			// Created with 9 hours and then edited to 7, so only the edited value may show from
			// the first day on.
			var settings = new GlobalEvaluationParametersSettingsDto(firstDay, new GlobalEvaluationParametersDto { MaximumCreditedHours = TimeSpan.FromHours(9) });
			var administration = Resolve<IGlobalEvaluationParameterAdministrationCore>();
			var created = await administration.CreateGlobalEvaluationParametersSettingsAsync(settings);
			created.GlobalEvaluationParameters.MaximumCreditedHours = TimeSpan.FromHours(7);
			await administration.EditGlobalEvaluationParametersSettingsAsync(created);

			var parameters = Resolve<IGlobalEvaluationParameterCore>();
			// Ten hours is the value in force before the new period; this test does not set it.
			Assert.Equal(TimeSpan.FromHours(10), (await parameters.GetGlobalEvaluationParametersAsync(firstDay.AddDays(-1))).MaximumCreditedHours);
			Assert.Equal(TimeSpan.FromHours(7), (await parameters.GetGlobalEvaluationParametersAsync(firstDay)).MaximumCreditedHours);
			// Creating settings again for the same first day is refused.
			await Assert.ThrowsAsync<GlobalEvaluationParametersSettingsAreAlreadyExistingException>(() => administration.CreateGlobalEvaluationParametersSettingsAsync(settings));
		}

		[Fact]
		public async Task ConfigurationAnalysisFindsStaffWithoutContractAndRefusesToHideIt()
		{
			var analysis = Resolve<IConfigurationAnalysisCore>();
			// Three analysis areas are switched on; which error lists are filled depends on these
			// flags and on the modules present.
			var result = await analysis.PerformAnalysisAsync(fixture.UserId, new ConfigurationAnalysisSettingsDto { IsAnalysingStaffGroupManagement = true, IsAnalysingMissingHolidayDefinitions = true, IsAnalysingMissingAbsenceCauses = true });

			// The fixture's staff has no contract assignment, so it must appear with that error
			// type.
			Assert.Contains(result.StaffWithoutAnyContractAssignmentsConfigurationErrors, error => error.InvalidObject.Id == fixture.StaffId && error.ConfigurationError == ConfigurationErrorType.StaffNeverHasAnyContractAssignment);
			// without the staff grouping module the staff group checks are left out
			Assert.Null(result.NoDefinedStaffGroupConfigurationError);
			// The final false asks to hide the object, and this error type refuses it with the
			// exception.
			await Assert.ThrowsAsync<ConfigurationErrorOfAnalysisOfConfigurationAnalysisIsNotHideableException>(() => analysis.SetVisibilityOfSpecificObjectInConfigurationAnalysisAsync(fixture.UserId, ConfigurationAnalysisType.AnalyseStaffWithoutAnyContractAssignments, ConfigurationErrorType.StaffNeverHasAnyContractAssignment, ObjectToHideForConfigurationAnalysisType.Staff, fixture.StaffId, false));
		}

		[Fact]
		public async Task RecoveryCreatesThePredefinedAdministratorThenChangesItsPasswordAndConsumesItsRows()
		{
			// Writes the given key and value rows to the recovery table, runs recovery, checks
			// that the table was emptied, and returns the password hash of the predefined user
			// admin2.
			async Task<string> RecoverAsync(params (string Key, string Value)[] rows)
			{
				// A separate context, disposed before recovery runs, so the rows are saved before
				// the recovery reads them.
				using (var entities = new TMWebEntities())
				{
					entities.Recovery.AddRange(rows.Select(row => new Recovery { Key = row.Key, Value = row.Value }));
					entities.SaveChanges();
				}

				await Resolve<IRecoveryCore>().DoRecoveryAsync();
				// A fresh context reads what the recovery wrote rather than entities tracked
				// before it.
				using (var entities = new TMWebEntities())
				{
					Assert.Empty(entities.Recovery);
					// Single fails if the predefined admin2 is missing or present more than once.
					return entities.User.Single(user => user.IsPredefined && user.UserName == "admin2").PasswordHash;
				}
			}

			// The first run creates admin2 with a password. The second run brings only a password
			// row, and a changed hash shows it was applied to that existing user.
			var created = await RecoverAsync(("TmWebUsrn", "admin2"), ("TmWebPwrd", "geheim"));
			Assert.NotEqual(created, await RecoverAsync(("TmWebPwrd", "neu")));
			// a user name without a password is refused, and its row is consumed as well
			await Assert.ThrowsAsync<InvalidOperationException>(() => RecoverAsync(("TmWebUsrn", "admin3")));
			// This check is repeated here because the helper's own Assert.Empty is skipped when
			// DoRecoveryAsync throws.
			using (var entities = new TMWebEntities())
			{
				Assert.Empty(entities.Recovery);
			}
		}

		[Fact]
		public async Task PredefinedRoleIsRefusedForEditingEvenWithItsFlagCleared()
		{
			var roles = Resolve<IRoleCore>();
			var administrator = await roles.GetPredefinedAdministrativeRoleAsync();
			// The flag is cleared only on the returned object; the refusal shows the edit does not
			// rest on the flag it is handed.
			administrator.Predefined = false;

			await Assert.ThrowsAsync<RoleIsNotChangeableException>(() => roles.EditRoleAsync(administrator));
		}

		[Fact]
		public void SpecialStaffOfficerTemplateIsSpecialLikeTheAdministratorRole()
		{
			// Single also requires exactly one template of this type.
			Assert.True(Resolve<IRoleTemplateCore>().GetRoleTemplates().Single(template => template.Type == RoleTemplateType.SpecialStaffOfficer).IsSpecial);
		}

		[Fact]
		public async Task RefusedDeactivationIsNotToldToObservers()
		{
			var activity = Resolve<IStaffActivityCore>();
			var observer = new FirstEventObserver<StaffChangedEvent>();
			// The subscription is kept until the test ends; an event from the refused change would
			// complete the observer's task.
			activity.Subscribe(observer);

			// staff without a leaving date cannot be deactivated
			Assert.False((await activity.SetStaffActivityAsync(fixture.StaffId, false)).WasSuccessful);

			// observers are told on tasks of their own, which start at once
			Assert.NotSame(observer.Told.Task, await Task.WhenAny(observer.Told.Task, Task.Delay(TimeSpan.FromSeconds(1))));
		}

		[Fact]
		public async Task DeactivationFailingToBeWrittenUndoesTheLinkRemovalsOfItsPreparation()
		{
			// A staff of its own, so the fixture's staff keeps no leaving date and no contract
			// changes.
			var staffCore = Resolve<IStaffCore>();
			var staffId = (await staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 2, Forename = "Max", Surname = "Muster" })).Id;
			var common = (await staffCore.GetStaffWithMasterDataAsync(staffId)).MasterData.Common;
			// A leaving date of yesterday lets the deactivation pass the check that refuses the
			// fixture's staff.
			common.LeavingDate = DateTime.Today.AddDays(-1).ToItensoDate();
			await staffCore.EditCommonStaffMasterDataAsync(staffId, common);
			// A child container holds the failing accessor, so the default container and other
			// tests keep the program's accessor.
			var container = UnityConfig.DefaultContainer.CreateChildContainer();
			container.RegisterType<IStaffDataAccessor, StaffDataAccessorFailingToSetActivity>();
			using (var failing = new UnityDependencyResolver(container))
			{
				// The failed write surfaces as exactly one error, InternalError, rather than as an
				// exception.
				Assert.Equal(SetStaffActivityErrorType.InternalError, Assert.Single((await failing.Resolve<IStaffActivityCore>().SetStaffActivityAsync(staffId, false)).ErrorTypes));
			}

			// the no-contract assignment from today on, made by the preparation, is undone with the failed write
			Assert.Empty((await Resolve<IContractCore>().GetContractAssignmentsOfStaffAsync(staffId)).ContractAssignments);
		}

		[Fact]
		public async Task StaffByIdsAreOnlyTheRequestedWhenAnUnknownIdMakesUpTheCountOfTheActiveStaff()
		{
			var staffCore = Resolve<IStaffCore>();
			var activeIds = await staffCore.GetIdsOfStaffAsync();
			// Dropping the first id and appending an unknown one keeps the request as long as the
			// list of active staff. For example, active ids 1, 2 and 3 give a request of 2, 3 and
			// long.MaxValue, and only staff 2 and 3 may come back.
			var requestedIds = activeIds.Skip(1).ToList();

			var staff = await staffCore.GetStaffAsync(requestedIds.Append(long.MaxValue));

			// Both sides are sorted, so the order of the returned staff does not matter.
			Assert.Equal(requestedIds.OrderBy(id => id), staff.Select(s => s.Id).OrderBy(id => id));
		}

		[Fact]
		public async Task StaffWithoutUserIsDeletedByTheCombinedDeleteAndObserversAreTold()
		{
			var staffCore = Resolve<IStaffCore>();
			// Staff number 3 keeps this staff apart from the other staff the tests create.
			var staffId = (await staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 3, Forename = "Lisa", Surname = "Muster" })).Id;
			var observer = new FirstEventObserver<StaffChangedEvent>();
			((IObservable<StaffChangedEvent>)staffCore).Subscribe(observer);

			var result = await staffCore.DeleteStaffWithAssignedUserAsync(staffId);

			// The tuples compare result type and success together in one assertion.
			Assert.Equal((DeleteStaffWithAssignedUserResultType.StaffHasBeenDeletedNoAssignedUser, true), (result.ResultType, result.WasSuccessful));
			// The event is delivered off the calling task, so the test waits up to 30 seconds for
			// it.
			Assert.Same(observer.Told.Task, await Task.WhenAny(observer.Told.Task, Task.Delay(TimeSpan.FromSeconds(30))));
			// Result does not block here, since the assertion above showed the task had completed.
			Assert.Equal((ChangedEventType.Deleted, staffId), (observer.Told.Task.Result.ChangedEvent, observer.Told.Task.Result.Dto.Id));
		}

		[Fact]
		public async Task TimeAccountCorrectionsOfAMonthAreOnlyThoseOfThatMonth()
		{
			var corrections = Resolve<ITimeAccountCorrectionCore>();
			// Last year, with March and April corrections credited 3 and 4 hours, so the hours
			// show which month came back.
			var year = DateTime.Today.Year - 1;
			foreach (var month in new[] { 3, 4 })
			{
				await corrections.CreateVariableTimeAccountCorrectionAsync(new VariableTimeAccountCorrectionDto { StaffId = fixture.StaffId, WorkingDay = new Date(year, month, 10), CreditedHours = TimeSpan.FromHours(month) });
			}

			// Asking for April must return only the 4-hour correction, not March's.
			var ofApril = await corrections.GetTimeAccountCorrectionsAsync(fixture.StaffId, year, YearMonth.April);

			Assert.Equal(TimeSpan.FromHours(4), Assert.Single(ofApril.VariableTimeAccountCorrections).CreditedHours);
		}

		[Fact]
		public async Task FixedCorrectionIsEditedWhileAnObserverFails()
		{
			var corrections = Resolve<ITimeAccountCorrectionCore>();
			// May of last year keeps this correction apart from the March and April corrections of
			// the other test on the same staff.
			var created = await corrections.CreateFixedTimeAccountCorrectionAsync(new CreateFixedTimeAccountCorrectionDto { StaffId = fixture.StaffId, WorkingDay = new Date(DateTime.Today.Year - 1, 5, 10), FixedBalance = TimeSpan.FromHours(1) });

			// The using block ends the failing subscription after the edit, so later changes are
			// not observed by it.
			using (corrections.Subscribe(new FailingObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>()))
			{
				await corrections.EditFixedTimeAccountCorrectionAsync(new EditFixedTimeAccountCorrectionDto { Id = created.Id, StaffId = fixture.StaffId, WorkingDay = created.WorkingDay, FixedBalance = TimeSpan.FromHours(2) });
			}

			// Reading the correction back shows the new balance was stored even though the
			// observer threw.
			Assert.Equal(TimeSpan.FromHours(2), (await corrections.GetFixedTimeAccountCorrectionAsync(created.Id)).FixedBalance);
		}

		[Fact]
		public async Task DeletedBookingIsEnteredInTheChangeHistoryWithTheReasonAndUserOfItsContext()
		{
			// as Global.asax SubscribeObservers does
			UnityConfig.DefaultContainer.RegisterType<TimeBookingCore>(new InjectionMethod(nameof(TimeBookingCore.SubscribeMany), new ResolvedArrayParameter(typeof(IObserver<IList<TimeBookingChangedEvent>>), new ResolvedParameter(typeof(ObserverForChangeHistory)))));
			// The context is set before the booking is created and deleted; its user and reason
			// are what the entry must carry.
			Resolve<ICurrentContextForChangeHistory>().CurrentChangeContext = new CurrentChangeContextDto { UserId = fixture.UserId, ReasonOfChange = "vertippt" };
			// Three days ago at 08:00, used for the client, server and calculation timestamps
			// alike.
			var timestamp = new DateTimeOffset(DateTime.Today.AddDays(-3).AddHours(8));
			var booking = await Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = fixture.StaffId, BookingType = BookingType.Come, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp });

			await Resolve<ITimeBookingCore>().DeleteTimeBookingAsync(booking.Id);

			// Change entries are written by an observer, so they are polled for until any appear.
			var entries = await PollAsync(() => Resolve<IChangeHistoryForBookingsCore>().GetChangeEntriesForTimeBookingsAsync(), found => found.Any());
			// Exactly one entry is accepted, the one for the deletion.
			var entry = Assert.Single(entries);
			Assert.Equal((TimeBookingChangeType.Deleted, booking.Id, "vertippt", fixture.UserId), (entry.ChangeType, entry.OldTimeBooking.Id, entry.Why, entry.Who.Id));
		}

		[Fact]
		public async Task SoftwareUpdateInformationIsDueAgainWithinOneToTwoWeeksAndDismissalsAreKeptPerUser()
		{
			var information = Resolve<ISoftwareInformationCore>();
			var today = DateTime.Today.ToItensoDate();
			// The next check date is handed in as today; the assertion below shows what the save
			// stores instead.
			await information.SaveCurrentSoftwareUpdateInformationAsync(new SoftwareUpdateInformationDto { LastCheckedDate = today, NextCheckDate = today, Releases = Enumerable.Empty<SoftwareUpdateReleaseInformationDto>() });
			// The dismissal is kept per user; default passes no cancellation token.
			await information.SetSoftwareUpdateInformationLastDismissedDateAsync(fixture.UserId, today, default);

			var saved = await information.GetCurrentSoftwareUpdateInformationAsync();
			// The stored next check must fall between seven and eleven days from today.
			Assert.InRange(saved.NextCheckDate.Value.DateTime, today.AddDays(7).DateTime, DateTime.Today.AddDays(11));
			Assert.Equal(today, await information.GetSoftwareUpdateInformationLastDismissedDateAsync(fixture.UserId));
		}

		[Fact]
		public async Task WithoutModuleContainersTheDefaultsReportNoPayrollSystemAndRefuseWorkflows()
		{
			// With only the default registrations, no payroll system reports as configured.
			Assert.False(await Resolve<IPayrollSystemConfigurationCoreBase>().IsAnyPayrollSystemConfiguredAsync());
			// Workflow queries are refused because the workflow distribution module is not
			// activated.
			await Assert.ThrowsAsync<WorkflowDistributionModuleIsNotActivatedException>(() => Resolve<IGetWorkflowCoreBase>().GetStaffResourcesOfWorkflowAsync(1));
		}
	}
}
