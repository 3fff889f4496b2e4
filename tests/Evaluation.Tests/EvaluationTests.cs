/*
 * Tests the Evaluation module against a fresh database through its Web API controllers, cores,
 * SignalR hub and background queue. EvaluationFixture creates the database and registers the
 * SignalR user id provider. Through reflection it invokes the private static StartupExtension
 * methods to load the module's Unity configuration and subscribe its observers. It then seeds one
 * staff member with staff number 7, an administrative user and a Monday-to-Friday 8-hour contract.
 * Controllers are resolved per call and given a claims principal for that user, and generated
 * documents are found by polling the user's documents until one of the requested type shows up.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Selection;
using IXSALIA.TMWeb.TMWebApi.Hubs;
using IXSALIA.TMWeb.TMWebApi.Hubs.StaffDataExport;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebEvaluation.Extension;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.ChangedEvent;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller.Export.StaffData;
using IXSALIA.TMWeb.TMWebException.Common;
using IXSALIA.TMWeb.TMWebException.StaffDataExport;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using IXSALIA.TMWeb.TMWebUtils;
using Microsoft.AspNet.SignalR;
using SqlServer.Sqlite;
using Xunit;

namespace Evaluation.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the Evaluation module container loaded (behind the licence check)
	/// and its observers subscribed: Erika (Ms) works 8 hours from Monday to Friday under a contract since the month before last.
	/// </summary>
	public sealed class EvaluationFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Evaluation.Tests." + Guid.NewGuid().ToString("N"));

		public EvaluationFixture()
		{
			Directory.CreateDirectory(folder);
			// Set before the database is created so it is created in the temporary folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			// Registered on SignalR's global dependency resolver, which the hub test later reaches
			// through GlobalHost.
			GlobalHost.DependencyResolver.Register(typeof(IUserIdProvider), () => new UserIdProvider());
			// Both StartupExtension methods are non-public and static, so they are found with
			// these binding flags and invoked with a null target. The configuration is updated
			// first, and the observers are subscribed with a resolver afterwards.
			typeof(StartupExtension).GetMethod("UpdateUnityConfiguration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			using (var resolver = DependencyResolving.GetResolver())
			{
				typeof(StartupExtension).GetMethod("SubscribeObservers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { resolver });
				var staffCore = resolver.Resolve<IStaffCore>();
				StaffId = staffCore.CreateStaffAsync(new CreateStaffDto { StaffNumber = 7, Forename = "Erika", Surname = "Muster" }).Result.Id;
				staffCore.EditCommonStaffMasterDataAsync(StaffId, new CommonStaffMasterDataDto { StaffNumber = 7, Forename = "Erika", Surname = "Muster", Salutation = GenderType.Female }).Wait();
				// This user id becomes the NameIdentifier claim below, and it is the user whose
				// documents NewUserDocumentAsync polls.
				UserId = resolver.Resolve<IPredefinedUserCore>().CreatePredefinedAdministrativeUserAsync("admin", "Geheim-123").Result.Id;
				// A non-empty authentication type makes the identity count as authenticated.
				User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, UserId.ToString()) }, "ApplicationCookie"));
				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				// The assignment starts on the first of the month before last, so last month is
				// fully under contract and the two-month trend covers both months.
				contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = StaffId, ContractId = contracts.CreateContractAsync(contract).Result.ContractId, StartOfAssignment = new Date(LastMonth.AddMonths(-1)) }).Wait();
			}
		}

		public long StaffId { get; }
		public long UserId { get; }
		public ClaimsPrincipal User { get; }
		/// <summary>
		/// First day of the previous month, computed once when the fixture is built.
		/// </summary>
		public DateTime LastMonth { get; } = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
		/// <summary>
		/// Counts the Monday-to-Friday days of last month; e.g. a 31-day month starting on a
		/// Wednesday has 23 of them.
		/// </summary>
		public int WorkingDaysOfLastMonth => Enumerable.Range(0, DateTime.DaysInMonth(LastMonth.Year, LastMonth.Month)).Count(day => LastMonth.AddDays(day).DayOfWeek != DayOfWeek.Saturday && LastMonth.AddDays(day).DayOfWeek != DayOfWeek.Sunday);

		public T Controller<T>() where T : System.Web.Http.ApiController
		{
			// A new resolver is taken on every call, so each controller gets freshly resolved
			// dependencies.
			var controller = DependencyResolving.GetResolver().Resolve<T>();
			// Setting User makes the controller act for the fixture's administrative user.
			controller.User = User;
			return controller;
		}

		/// <summary>The first user document of the type that appears after the action (the queue runs it in the background).</summary>
		public async Task<UserDocumentDto> NewUserDocumentAsync(Func<Task> action, UserDocumentType type)
		{
			var userDocuments = DependencyResolving.GetResolver().Resolve<IUserDocumentCore>();
			// Ids that exist before the action are remembered, so an older document of the same
			// type is not taken for the new one.
			var existing = (await userDocuments.GetUserDocumentsAsync(userId: UserId)).Select(document => document.Id).ToList();
			await action();
			UserDocumentDto created = null;
			// Up to 600 polls with a 100 ms delay after each, about 60 seconds. The loop stops at
			// the first new document of the requested type, and null is returned if none appears
			// in time.
			for (int attempt = 0; attempt < 600 && created == null; attempt++, await Task.Delay(100))
			{
				created = (await userDocuments.GetUserDocumentsAsync(userId: UserId)).FirstOrDefault(x => x.Type == type && !existing.Contains(x.Id));
			}
			return created;
		}

		public void Dispose() => Directory.Delete(folder, true);
	}

	[CollectionDefinition("Evaluation")]
	public class EvaluationCollection : ICollectionFixture<EvaluationFixture> { }

	[Collection("Evaluation")]
	public class EvaluationTests
	{
		private readonly EvaluationFixture fixture;

		public EvaluationTests(EvaluationFixture fixture) => this.fixture = fixture;

		/// <summary>
		/// Month(0) is last month and Month(-1) the month before; Year is read from the shifted
		/// date, so January shifted back one month gives December of the previous year.
		/// </summary>
		private CalendarMonthBindingModel Month(int monthsAfterLastMonth) => new CalendarMonthBindingModel { Year = fixture.LastMonth.AddMonths(monthsAfterLastMonth).Year, Month = (YearMonth)fixture.LastMonth.AddMonths(monthsAfterLastMonth).Month };

		[Fact]
		public async Task CreditedTimeOverviewOfLastMonthHoldsTheAllocatedTimeOfItsWorkingDays()
		{
			// The same month is both start and end, so Single expects exactly one overview.
			var overview = (await fixture.Controller<CreditedTimeOverviewController>().GenerateCreditedTimeOverviewForSingleStaffAndMonthsAsync(fixture.StaffId, fixture.LastMonth.Year, (YearMonth)fixture.LastMonth.Month, fixture.LastMonth.Year, (YearMonth)fixture.LastMonth.Month, MonthSelectionTypeWebApi.CalendarMonth)).Single();

			Assert.Equal(7, overview.StaffNumber);
			Assert.Equal(TimeSpan.FromHours(8 * fixture.WorkingDaysOfLastMonth), overview.TotalAllocatedTime);
		}

		[Fact]
		public async Task TimeAccountTrendHasOneEntryPerMonth()
		{
			await DependencyResolving.GetResolver().Resolve<ITimeAccountBalanceCalculationCore>().CalculateTimeBalanceForSingleStaffAsync(fixture.StaffId);
			var trend = await fixture.Controller<TimeAccountTrendController>().GenerateTimeAccountTrendAsync(new TimeAccountTrendSettingsBindingModel { StaffId = fixture.StaffId, Months = new EvaluationMonthRangeBindingModel { From = Month(-1), To = Month(0) } });

			Assert.Equal(fixture.StaffId, trend.StaffId);
			// The range Month(-1) to Month(0) gives two entries. Last month's allocated time is 8
			// × its working days, e.g. 23 × 8 = 184 h.
			Assert.Equal(2, trend.Months.Count());
			Assert.Equal(TimeSpan.FromHours(8 * fixture.WorkingDaysOfLastMonth), trend.Months.Single(x => (int)x.MonthDefinition.Month == fixture.LastMonth.Month).TotalAllocatedTime);
		}

		[Theory]
		[InlineData(12, false)]
		[InlineData(13, true)]
		[InlineData(24, false)]
		[InlineData(25, true)]
		public async Task TooWideMonthRangesAreRefused(int months, bool isTooWide)
		{
			// Spans count both ends: From = Month(1 − months) to Month(0), so months = 12 reaches
			// back 11 months and spans 12. The trend accepts 12 and refuses 13. Larger ranges go
			// to the credited time overview for all staff, which accepts 24 and refuses 25.
			Task generation = months <= 13
				? fixture.Controller<TimeAccountTrendController>().GenerateTimeAccountTrendAsync(new TimeAccountTrendSettingsBindingModel { StaffId = fixture.StaffId, Months = new EvaluationMonthRangeBindingModel { From = Month(1 - months), To = Month(0) } })
				: fixture.Controller<CreditedTimeOverviewController>().GenerateCreditedTimeOverviewForAllStaffAndMonthsAsync(fixture.LastMonth.AddMonths(1 - months).Year, (YearMonth)fixture.LastMonth.AddMonths(1 - months).Month, fixture.LastMonth.Year, (YearMonth)fixture.LastMonth.Month, MonthSelectionTypeWebApi.CalendarMonth);

			// Record.ExceptionAsync returns the thrown exception, or null if none is thrown,
			// instead of failing the test.
			var exception = await Record.ExceptionAsync(() => generation);

			Assert.Equal(isTooWide, exception is MonthRangeIsTooWideException);
			// Any exception other than the refusal fails the test, with the exception text as the
			// message.
			Assert.True(isTooWide || exception == null, exception?.ToString());
		}

		[Fact]
		public async Task WorkingDayListOfLastMonthCountsItsWorkingDays()
		{
			var list = await fixture.Controller<WorkingDayListController>().GenerateForSingleStaffAndMonthAsync(new StaffAndTimeFrameSelectionBindingModel<SingleStaffSelectionBindingModel, MonthSelectionBindingModel>
			{
				StaffSelection = new SingleStaffSelectionBindingModel { StaffId = fixture.StaffId },
				TimeFrameSelection = new MonthSelectionBindingModel { Year = fixture.LastMonth.Year, Month = (YearMonth)fixture.LastMonth.Month, Type = MonthSelectionTypeWebApi.CalendarMonth }
			});

			Assert.Equal(fixture.StaffId, list.StaffEvaluations.Single().Staff.Id);
			// With a single staff member selected, the overall count must equal that member's
			// count.
			Assert.Equal(fixture.WorkingDaysOfLastMonth, list.StaffEvaluations.Single().AllocatedWorkingDays);
			Assert.Equal(fixture.WorkingDaysOfLastMonth, list.OverallEvaluation.AllocatedWorkingDays);
		}

		[Fact]
		public void StaffInfoDocumentConfigurationIsStoredOnlyWhenValid()
		{
			var controller = fixture.Controller<ConfigurationForStaffInfoDocumentController>();
			var configuration = controller.GetConfigurationForStaffInfoDocument();
			// The stored configuration starts with at least one result column, so taking two below
			// keeps real entries.
			Assert.NotEmpty(configuration.WorkingDayEvaluationResultColumns);

			configuration.FontSizeOfTimeBalanceList = 10.3;
			// A font size of 10.3 is refused, while 10.5 below is accepted.
			Assert.Throws<InvalidConfigurationForStaffInfoDocumentException>(() => controller.EditConfigurationForStaffInfoDocument(configuration));

			configuration.FontSizeOfTimeBalanceList = 10.5;
			// Keeping only the first two columns checks that a shortened list is stored with its
			// column types in the same order.
			configuration.WorkingDayEvaluationResultColumns = configuration.WorkingDayEvaluationResultColumns.Take(2).ToList();
			controller.EditConfigurationForStaffInfoDocument(configuration);
			var stored = controller.GetConfigurationForStaffInfoDocument();
			Assert.Equal(10.5, stored.FontSizeOfTimeBalanceList);
			Assert.Equal(configuration.WorkingDayEvaluationResultColumns.Select(x => x.Type), stored.WorkingDayEvaluationResultColumns.Select(x => x.Type));
		}

		[Fact]
		public async Task StaffDataExportIsQueuedStoredAsZipAndPushedToTheClients()
		{
			// A concurrent queue, because the hub callback can run on another thread while the
			// test reads the states.
			var states = new ConcurrentQueue<StaffDataExportExecutionStateTypeWebApi>();
			// Connects to the hub as the fixture's user; every call pushed to it carries the
			// changed state as its first argument, and that state is collected.
			using (GlobalHost.ConnectionManager.Connect<StaffDataExportHub>(fixture.User, (method, args) => states.Enqueue(((StaffDataExportExecutionStateChangedBindingModel)args[0]).NewState)))
			{
				// Initiates the export for one staff member with only last month's time balance
				// list, and waits for the ZIP document it produces.
				var document = await fixture.NewUserDocumentAsync(() => fixture.Controller<StaffDataExportController>().InitiateForSingleStaffAsync(new StaffDataExportParametersForSingleStaffBindingModel
				{
					StaffId = fixture.StaffId,
					Evaluations = new SelectedEvaluationsOfStaffDataExportBindingModel { TimeBalanceList = new SelectCalculationMonthForEvaluationBindingModel { CalculationMonth = new CalculationMonthBindingModel { Year = fixture.LastMonth.Year, Month = (YearMonth)fixture.LastMonth.Month, Type = MonthSelectionTypeWebApi.CalendarMonth } } },
					ProvisioningConfiguration = new ProvisioningConfigurationBindingModel()
				}), UserDocumentType.StaffDataExportZipFile);

				Assert.NotNull(document);
				Assert.DoesNotContain(Resources.PrefixForNotSuccessfulGeneration, document.OriginalName);
				// The pushed Successful state is waited for separately from the document, for up
				// to 100 × 100 ms, about 10 seconds.
				for (int attempt = 0; attempt < 100 && !states.Contains(StaffDataExportExecutionStateTypeWebApi.Successful); attempt++)
				{
					await Task.Delay(100);
				}
				Assert.Contains(StaffDataExportExecutionStateTypeWebApi.Successful, states);
			}
		}

		[Fact]
		public async Task StaffDataExportByMailIsRefusedWithoutMailConfiguration()
		{
			// The fresh database has no mail configuration, so a request to also send the export
			// by email to the executing user must be refused.
			await Assert.ThrowsAsync<StaffDataExportNoMailConfigurationExistingException>(() => fixture.Controller<StaffDataExportController>().InitiateForAllStaffAsync(new StaffDataExportParametersForAllStaffBindingModel
			{
				Evaluations = new SelectedEvaluationsOfStaffDataExportBindingModel { LeaveInformation = new SelectYearForEvaluationBindingModel { Year = fixture.LastMonth.Year } },
				ProvisioningConfiguration = new ProvisioningConfigurationBindingModel { ProvideAlsoByEmail = true, EmailRecipient = new EmailRecipientBindingModel { RecipientType = EmailRecipientTypeWebApi.ExecutingUser } }
			}));
		}

		[Fact]
		public async Task EvaluationExportIsQueuedAndStoredAsUserDocument()
		{
			var document = await fixture.NewUserDocumentAsync(() =>
			{
				// The lambda starts the export and returns a completed task at once, so whether
				// the CSV file appears is judged only by the polling in NewUserDocumentAsync.
				DependencyResolving.GetResolver().Resolve<IEvaluationExportExecutionCore>().InitiateTimeBalanceListForSingleStaffAsync(new TimeBalanceListExportParametersDto { Initiator = fixture.UserId, FileType = EvaluationExportFileType.CSV, CalculationMonths = new CalculationMonthRangeDto(fixture.LastMonth.Year, (YearMonth)fixture.LastMonth.Month, fixture.LastMonth.Year, (YearMonth)fixture.LastMonth.Month, MonthType.CalendarMonth) }, fixture.StaffId);
				return Task.CompletedTask;
			}, UserDocumentType.EvaluationExportFile);

			Assert.NotNull(document);
			Assert.DoesNotContain(Resources.PrefixForNotSuccessfulGeneration, document.OriginalName);
		}

		[Fact]
		public async Task EvaluationStartupLeavesTheModuleOffWithoutValidLicence()
		{
			// The fixture calls the private setup methods directly, but this test goes through the
			// public ConfigureAsync. With the licence state of the fresh database, the module must
			// stay inactive.
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebEvaluation));
		}
	}
}
