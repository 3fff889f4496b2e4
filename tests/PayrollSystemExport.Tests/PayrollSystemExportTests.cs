/*
 * Runs the payroll system export module against a SQLite database in a temporary folder. The
 * fixture wires the module up by calling two private startup steps through reflection. It then
 * seeds one staff member, an administrator principal, an eight-hour Monday-to-Friday week, a
 * contract, and a wage type captured by an export definition attached to that contract. xUnit
 * builds the fixture once and passes it to every test of the class, so all tests share that
 * database. Tests that clear or change the seeded configuration restore it, because the previews,
 * the export run and the expected file line depend on it. Controllers are resolved per call
 * through Controller<T>, which attaches the administrator as User.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.PayrollSystemExport.Extension;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Export;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Export.Preview;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.WageType;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Hubs;
using IXSALIA.TMWeb.TMWebApi.Hubs.Export;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebUtils;
using Microsoft.AspNet.SignalR;
using Ionic.Zip;
using SqlServer.Sqlite;
using Xunit;

namespace PayrollSystemExport.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the payroll system export module configured as its StartupExtension
	/// does after the licence check: Lexware chosen, one staff member working 8 hours from Monday to Friday under a contract
	/// whose Lexware export definition captures the allocated time as a wage type.
	/// </summary>
	public sealed class PayrollSystemExportFixture : IDisposable
	{
		/// <summary>
		/// A fresh GUID in the folder name keeps each fixture's database file apart from other
		/// runs.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "PayrollSystemExport.Tests." + Guid.NewGuid().ToString("N"));

		public PayrollSystemExportFixture()
		{
			Directory.CreateDirectory(folder);
			// Set before the database is created, so connection strings using the DataDirectory
			// placeholder resolve into this folder.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			// SignalR resolves IUserIdProvider to map hub connections to user ids; the export run
			// test connects to the hub as the administrator and relies on this mapping.
			GlobalHost.DependencyResolver.Register(typeof(IUserIdProvider), () => new UserIdProvider());
			// Calls the module's private setup steps by name, in this order. Both are static and
			// parameterless, hence the null target and null arguments. If one is renamed,
			// GetMethod returns null and Invoke throws a NullReferenceException.
			foreach (var step in new[] { "UpdateUsableEntities", "UpdateUnityConfiguration" })
			{
				typeof(StartupExtension).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			}
			// Seeding runs through core services in one resolver scope. Each async call is waited
			// with Result or Wait because a constructor cannot await, so a failure surfaces
			// wrapped in an AggregateException.
			using (var resolver = DependencyResolving.GetResolver())
			{
				StaffId = resolver.Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 7, Forename = "Erika", Surname = "Muster" }).Result.Id;
				// The principal carries the new administrator's id as its NameIdentifier claim.
				// The non-empty authentication type makes the identity count as authenticated.
				User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, resolver.Resolve<IPredefinedUserCore>().CreatePredefinedAdministrativeUserAsync("admin", "Geheim-123").Result.Id.ToString()) }, "ApplicationCookie"));
				var weeklyWorkSchedules = resolver.Resolve<IWeeklyWorkScheduleCore>();
				var week = weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" }).Result;
				var workingDay = weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) }).Result;
				// The week is edited through its edit DTO: the one daily schedule is set on Monday
				// to Friday and saved, matching the weekday count in WorkingDaysOfMonth.
				var editedWeek = week.ToEditWeeklyWorkScheduleDto();
				editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
				weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek).Wait();
				var contracts = resolver.Resolve<IContractCore>();
				// The default contract serves as a template: it is renamed, given the week and no
				// premium regulation, then stored as a new contract whose id is kept.
				var contract = contracts.GetDefaultContractAsync().Result;
				contract.Name = "Vollzeit";
				contract.WeeklyWorkScheduleId = week.Id;
				contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.None };
				ContractId = contracts.CreateContractAsync(contract).Result.ContractId;
				// The assignment starts one month before the exported month, so that month is
				// covered from its first day. With an exported March, for example, the staff
				// member is assigned from the first of February.
				contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = StaffId, ContractId = ContractId, StartOfAssignment = new Date(Month.AddMonths(-1)) }).Wait();
			}
			// Chooses the payroll system before the system-specific wage type and export
			// definition controllers below are used. A test that clears the choice sets it back.
			Controller<PayrollSystemConfigurationController>().EditConfiguredPayrollSystem(new OptionalValueBindingModel<PayrollSystemTypeWebApi?> { Value = PayrollSystemTypeWebApi.Lexware }).Wait();
			var wageTypes = Controller<LexwareWageTypeController>();
			// The wage type is created without a calculation and then edited to get one: a single
			// component yielding the allocated time. Its external id 100 is the fourth field of
			// the expected export line.
			WageTypeId = wageTypes.CreateWageType(new CreateLexwareWageTypeBindingModel { Name = "Sollzeit", Kind = WageTypeKindWebApi.TimeSpan, ExternalId = 100 }).Id;
			wageTypes.EditWageTypeAsync(new EditLexwareWageTypeBindingModel { Name = "Sollzeit", ExternalId = 100, Calculation = Calculation(TimeSpanCalculationResultTypeWebApi.AllocatedTime) }, WageTypeId).Wait();
			var exportDefinitions = Controller<LexwareExportDefinitionController>();
			// Export definition number 1 captures the wage type monthly. The contract is then
			// marked relevant for export with it, which is the wiring the preview and export tests
			// read back.
			ExportDefinitionId = exportDefinitions.CreateExportDefinition(new CreateLexwareExportDefinitionBindingModel { Number = 1, Description = "Monat" }).Id;
			exportDefinitions.EditMonthlyCapturingDefinition(ExportDefinitionId, new EditLexwareMonthlyCapturingDefinitionBindingModel { WageTypeIds = new[] { WageTypeId } });
			Controller<ExportDefinitionOfContractController>().SetExportDefinitionOfContractAsync(ContractId, new SetExportDefinitionOfContractBindingModel { IsRelevantForExport = true, ExportDefinitionId = ExportDefinitionId }).Wait();
		}

		/// <summary>
		/// Ids of the seeded rows, used by tests that edit or look them up.
		/// </summary>
		public long StaffId { get; }
		public long ContractId { get; }
		public long WageTypeId { get; }
		public long ExportDefinitionId { get; }
		public ClaimsPrincipal User { get; }

		/// <summary>
		/// The exported month: the one before last.
		/// </summary>
		public DateTime Month { get; } = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2);

		/// <summary>
		/// Casts the 1-based month number to YearMonth for the API's calendar month.
		/// </summary>
		public CalendarMonthBindingModel CalendarMonth => new CalendarMonthBindingModel { Year = Month.Year, Month = (YearMonth)Month.Month };

		/// <summary>
		/// Counts the Monday-to-Friday days of Month without regard to holidays. A 30-day month
		/// starting on a Monday has 22, so the expected allocated time is 8 × 22 = 176 hours.
		/// </summary>
		public int WorkingDaysOfMonth => Enumerable.Range(0, DateTime.DaysInMonth(Month.Year, Month.Month)).Count(day => Month.AddDays(day).DayOfWeek != DayOfWeek.Saturday && Month.AddDays(day).DayOfWeek != DayOfWeek.Sunday);

		/// <summary>
		/// Each call resolves a new controller and attaches the administrator, so no controller
		/// instance is reused across calls.
		/// </summary>
		public T Controller<T>() where T : System.Web.Http.ApiController
		{
			var controller = DependencyResolving.GetResolver().Resolve<T>();
			controller.User = User;
			return controller;
		}

		/// <summary>
		/// Builds a calculation of exactly one time-span component with the given result type.
		/// Tests combine several of these by taking each one's single component.
		/// </summary>
		public static CreateCalculationBindingModel Calculation(TimeSpanCalculationResultTypeWebApi result)
			=> new CreateCalculationBindingModel { Components = new[] { new CreateCalculationComponentBindingModel { ComponentType = ComponentTypeWebApi.TimeSpanCalculationResult, TimeSpanCalculationResultType = result } } };

		/// <summary>
		/// Deletes the folder and the database in it, recursively, once all tests of the class have
		/// run.
		/// </summary>
		public void Dispose() => Directory.Delete(folder, true);
	}

	public class PayrollSystemExportTests : IClassFixture<PayrollSystemExportFixture>
	{
		private readonly PayrollSystemExportFixture fixture;

		public PayrollSystemExportTests(PayrollSystemExportFixture fixture) => this.fixture = fixture;

		[Fact]
		public async Task PayrollSystemIsChosenAndExportsNeedOne()
		{
			var configuration = fixture.Controller<PayrollSystemConfigurationController>();

			// Sending an empty optional value clears the choice and answers null. Without a
			// configured system, reading the last export result throws.
			Assert.Null(await configuration.EditConfiguredPayrollSystem(new OptionalValueBindingModel<PayrollSystemTypeWebApi?>()));
			Assert.Null(await configuration.GetConfiguredPayrollSystemAsync());
			await Assert.ThrowsAsync<PayrollSystemIsNotConfiguredException>(() => fixture.Controller<PayrollSystemExportController>().GetLastExportResultAsync());

			// Restores the choice, because every later preview and export needs it.
			await configuration.EditConfiguredPayrollSystem(new OptionalValueBindingModel<PayrollSystemTypeWebApi?> { Value = PayrollSystemTypeWebApi.Lexware });
			Assert.Equal(PayrollSystemTypeWebApi.Lexware, await configuration.GetConfiguredPayrollSystemAsync());
		}

		[Theory]
		[InlineData(12345, 1234567, true)]
		[InlineData(0, 1234567, false)]
		[InlineData(12345, 999, false)]
		public void DalugConfigurationIsStoredOnlyWithinItsRanges(int clientNumber, int taxConsultantNumber, bool isValid)
		{
			// The three cases: both numbers in range are stored, client number 0 is rejected, and
			// tax consultant number 999 is rejected.
			var dalug = fixture.Controller<DalugPayrollSystemConfigurationController>();
			var configuration = new SetDalugConfigurationBindingModel { ClientNumber = clientNumber, TaxConsultantNumber = taxConsultantNumber };

			// An invalid configuration must throw, and the test ends there.
			if (!isValid)
			{
				Assert.Throws<DalugConfigurationInvalidException>(() => dalug.SetConfiguration(configuration));
				return;
			}
			dalug.SetConfiguration(configuration);
			// A fresh controller reads the stored values back.
			var stored = fixture.Controller<DalugPayrollSystemConfigurationController>().GetDalugConfiguration();
			Assert.Equal((clientNumber, taxConsultantNumber), (stored.ClientNumber, stored.TaxConsultantNumber));
		}

		[Fact]
		public void LodasConfigurationReadByItsExportIsStoredOnlyWithinItsRanges()
		{
			// Uses the core service directly. Two out-of-range attempts are rejected and leave
			// nothing stored, which requires that no other test has set this configuration before.
			using (var resolver = DependencyResolving.GetResolver())
			{
				var lodas = resolver.Resolve<ILodasConfigurationCore>();
				Assert.Throws<LodasConfigurationInvalidException>(() => lodas.SetConfiguration(new SetLodasConfigurationDto { ClientNumber = 100000, TaxConsultantNumber = 1234567 }));
				Assert.Throws<LodasConfigurationInvalidException>(() => lodas.SetConfiguration(new SetLodasConfigurationDto { ClientNumber = 12345, TaxConsultantNumber = 999 }));
				Assert.Null(lodas.GetConfiguration());
				lodas.SetConfiguration(new SetLodasConfigurationDto { ClientNumber = 12345, TaxConsultantNumber = 1234567 });
			}
			// A second resolver scope reads the value back, showing it was persisted and not only
			// held by the first scope's objects.
			using (var resolver = DependencyResolving.GetResolver())
			{
				var stored = resolver.Resolve<ILodasConfigurationCore>().GetConfiguration();
				Assert.Equal((12345, 1234567), (stored.ClientNumber, stored.TaxConsultantNumber));
			}
		}

		[Fact]
		public async Task WageTypeIsCreatedCalculatedFromAPossibleComponentAndDeleted()
		{
			// The possible components for time-span wage types include Overtime, which the edit
			// below uses.
			var possible = await fixture.Controller<WageTypeController>().GetPossibleWageTypeComponentsAsync(new OptionalValueBindingModel<WageTypeKindWebApi?> { Value = WageTypeKindWebApi.TimeSpan });
			Assert.Contains(TimeSpanCalculationResultTypeWebApi.Overtime, possible.TimeSpanCalculationResults);

			var wageTypes = fixture.Controller<LexwareWageTypeController>();
			// A new wage type starts without a calculation and unassigned. The edit changes its
			// external id from 200 to 201 and adds the Overtime calculation, which the tuple then
			// checks.
			var wageType = wageTypes.CreateWageType(new CreateLexwareWageTypeBindingModel { Name = "Überstunden", Kind = WageTypeKindWebApi.TimeSpan, ExternalId = 200 });
			Assert.False(wageType.IsCalculationDefined);
			await wageTypes.EditWageTypeAsync(new EditLexwareWageTypeBindingModel { Name = "Überstunden", ExternalId = 201, Calculation = PayrollSystemExportFixture.Calculation(TimeSpanCalculationResultTypeWebApi.Overtime) }, wageType.Id);
			var edited = fixture.Controller<LexwareWageTypeController>().GetWageType(wageType.Id);
			Assert.Equal((201, true, false), (edited.ExternalId, edited.IsCalculationDefined, edited.IsAssignedToAnyExportDefinition));

			// A 51-character name is rejected at creation. The wage type created above is then
			// deleted and is missing from the time-span listing.
			Assert.Throws<LexwareWageTypeInvalidException>(() => wageTypes.CreateWageType(new CreateLexwareWageTypeBindingModel { Name = new string('x', 51), Kind = WageTypeKindWebApi.TimeSpan }));
			wageTypes.DeleteWageType(wageType.Id);
			Assert.DoesNotContain(fixture.Controller<LexwareWageTypeController>().GetWageTypes(WageTypeKindWebApi.TimeSpan), x => x.Id == wageType.Id);
		}

		[Theory]
		[InlineData(new TimeSpanCalculationResultTypeWebApi[0])]
		[InlineData(new[] { TimeSpanCalculationResultTypeWebApi.AllocatedTime, TimeSpanCalculationResultTypeWebApi.Overtime })]
		public async Task CalculationOfACapturedWageTypeNeedsConnectedComponents(TimeSpanCalculationResultTypeWebApi[] results)
		{
			// Takes the single component of each one-component calculation. This gives an empty
			// calculation in the first case and an allocated-time plus overtime pair in the
			// second; both are refused.
			var calculation = new CreateCalculationBindingModel { Components = results.Select(result => PayrollSystemExportFixture.Calculation(result).Components.Single()).ToList() };

			// Targets the seeded wage type with its own name and external id. Since the edit
			// throws, its allocated-time calculation, which the preview and export tests expect,
			// is not replaced.
			await Assert.ThrowsAsync<WageTypeCalculationTemplateNotValidException>(() => fixture.Controller<LexwareWageTypeController>().EditWageTypeAsync(new EditLexwareWageTypeBindingModel { Name = "Sollzeit", ExternalId = 100, Calculation = calculation }, fixture.WageTypeId));
		}

		[Fact]
		public async Task ExportDefinitionCapturesAssignableWageTypesAndIsAccessibleForTheConfiguredSystem()
		{
			var exportDefinitions = fixture.Controller<LexwareExportDefinitionController>();
			// Creates definition number 2 and renames it to number 3. It then captures every wage
			// type assignable to a monthly time-span capturing, which includes the seeded one.
			var created = exportDefinitions.CreateExportDefinition(new CreateLexwareExportDefinitionBindingModel { Number = 2, Description = "Teilzeit" });
			exportDefinitions.EditGeneralData(created.Id, new GeneralDataBindingModel { Number = 3, Description = "Aushilfen" });
			var assignable = exportDefinitions.PostGetAssignableWageTypesForMonthlyCapturingDefinition(new OptionalValueBindingModel<WageTypeKindWebApi?> { Value = WageTypeKindWebApi.TimeSpan });
			exportDefinitions.EditMonthlyCapturingDefinition(created.Id, new EditLexwareMonthlyCapturingDefinitionBindingModel { WageTypeIds = assignable.Select(x => x.Id).ToList() });

			var stored = fixture.Controller<LexwareExportDefinitionController>().GetExportDefinition(created.Id);
			Assert.Equal((3, "Aushilfen"), (stored.Number, stored.Description));
			Assert.Contains(stored.MonthlyCapturingDefinition.WageTypes, x => x.Id == fixture.WageTypeId);
			Assert.Contains(await fixture.Controller<ExportDefinitionController>().GetAccessableExportDefinitionsAsync(), x => x.Id == created.Id);

			// The created definition is deleted again and is missing from the listing, leaving the
			// seeded definition as the one in use.
			exportDefinitions.DeleteExportDefinition(created.Id);
			Assert.DoesNotContain(fixture.Controller<LexwareExportDefinitionController>().GetExportDefinitions(), x => x.Id == created.Id);
		}

		[Fact]
		public async Task ContractHasTheExportDefinitionOfTheConfiguredSystem()
		{
			// Reads back the seeding: the contract is relevant for export with the seeded
			// definition.
			var exportDefinition = await fixture.Controller<ExportDefinitionOfContractController>().GetExportDefinitionOfContractAsync(fixture.ContractId);

			Assert.True(exportDefinition.IsRelevantForExport);
			Assert.Equal(fixture.ExportDefinitionId, exportDefinition.ExportDefinition.Id);
		}

		[Fact]
		public async Task DeviantStaffNumberIsExportedInsteadOfTheStaffNumberUntilItIsRemoved()
		{
			var staff = fixture.Controller<LexwareStaffController>();
			// A deviant staff number set for the staff member replaces staff number 7 as the
			// number used for export.
			await staff.EditStaffWithDeviantStaffNumbersAsync(new ValueBindingModel<IEnumerable<SetDeviantStaffNumberForLexwareBindingModel>> { Value = new[] { new SetDeviantStaffNumberForLexwareBindingModel { StaffId = fixture.StaffId, DeviantStaffNumber = "L-7" } } });

			Assert.Equal("L-7", (await staff.GetStaffWithDeviantStaffNumbersAsync()).Single(x => x.Id == fixture.StaffId).DeviantStaffNumber);
			Assert.Equal("L-7", (await fixture.Controller<LexwarePayrollSystemExportPreviewController>().GeneratePreviewForSingleStaffAsync(new PerformExportForSingleStaffBindingModel { CalendarMonth = fixture.CalendarMonth, StaffId = fixture.StaffId })).EvaluatedStaff.Single().StaffNumberForExport);
			// A 20-character deviant number is refused with
			// CouldNotUpdateDeviantStaffNumberException.
			await Assert.ThrowsAsync<CouldNotUpdateDeviantStaffNumberException>(() => staff.EditStaffWithDeviantStaffNumbersAsync(new ValueBindingModel<IEnumerable<SetDeviantStaffNumberForLexwareBindingModel>> { Value = new[] { new SetDeviantStaffNumberForLexwareBindingModel { StaffId = fixture.StaffId, DeviantStaffNumber = new string('9', 20) } } }));

			// Sending the entry without a deviant number removes it, so the export falls back to
			// "7". The export run test expects "7" in its file line, so this removal has to
			// happen.
			await staff.EditStaffWithDeviantStaffNumbersAsync(new ValueBindingModel<IEnumerable<SetDeviantStaffNumberForLexwareBindingModel>> { Value = new[] { new SetDeviantStaffNumberForLexwareBindingModel { StaffId = fixture.StaffId } } });
			Assert.Equal("7", (await fixture.Controller<LexwarePayrollSystemExportPreviewController>().GeneratePreviewForAllStaffAsync(new PerformExportForAllStaffBindingModel { CalendarMonth = fixture.CalendarMonth })).EvaluatedStaff.Single().StaffNumberForExport);
		}

		[Fact]
		public async Task LexwarePreviewEvaluatesTheCapturedWageTypeOverTheMonth()
		{
			// Single() holds because the seeding creates the only staff member.
			var preview = await fixture.Controller<LexwarePayrollSystemExportPreviewController>().GeneratePreviewForAllStaffAsync(new PerformExportForAllStaffBindingModel { CalendarMonth = fixture.CalendarMonth });

			Assert.Equal(ExportValidityTypeWebApi.Successful, preview.Validity);
			var staff = preview.EvaluatedStaff.Single();
			Assert.Equal(fixture.StaffId, staff.Id);
			// The captured wage type sums the allocated time of every weekday of the month; 22
			// working days give 176 hours.
			Assert.Equal(TimeSpan.FromHours(8 * fixture.WorkingDaysOfMonth), staff.MonthlyCapturingDefinition.TimeSpanWageTypeEvaluation.Single(x => x.Key == fixture.WageTypeId).Value);
			// Calling the composition core directly with a single-staff selection that names no
			// staff member is refused as invalid start parameters.
			await Assert.ThrowsAsync<PayrollSystemExportStartParametersNotValidException>(() => DependencyResolving.GetResolver().Resolve<ILexwareExportCompositionCore>().PerformExportCompositionAsync(new ExportStartParametersDto { PayrollSystemType = PayrollSystemType.Lexware, CalculationMonth = fixture.CalendarMonth.ToCalculationMonthDto(), Staff = new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.SingleStaff } }));
		}

		[Fact]
		public void ValidDayWithoutHolidayEvaluationIsNoHoliday()
		{
			// A valid day whose evaluation has no holiday evaluation maps to 0 for the IsHoliday
			// result type.
			var day = new EvaluatedWorkingDayDto(new WorkingDayDefinitionDto(fixture.StaffId, new Date(fixture.Month)) { Validity = WorkingDayValidityType.Valid }) { Evaluation = new EvaluatedWorkingDayResultDto { HolidayEvaluation = null } };

			Assert.Equal(0, DependencyResolving.GetResolver().Resolve<IWageTypeCalculationCore>().MapDayCalculationResultToDayEvaluation(day, DayCalculationResultType.IsHoliday));
		}

		[Fact]
		public async Task ExportRunStoresTheLexwareFileAndTellsTheUsersWhoMayReadExportsOfItsStartAndEnd()
		{
			var received = new BlockingCollection<ExportStateChangedBindingModel>();
			// Connects to the export hub as the administrator. The callback adds
			// ExportStateChanged payloads and null for any other method, so an unexpected push
			// shows up as null in the checks below.
			using (GlobalHost.ConnectionManager.Connect<ExportHub>(fixture.User, (method, args) => received.Add(method == "ExportStateChanged" ? (ExportStateChangedBindingModel)args[0] : null)))
			{
				// the request's scope ends as soon as the run is started
				using (var request = DependencyResolving.GetResolver())
				{
					var controller = request.Resolve<PayrollSystemExportController>();
					// User is attached by hand because the controller comes from this scope rather
					// than from Controller<T>.
					controller.User = fixture.User;
					await controller.PerformExport(new PerformExportForAllStaffBindingModel { CalendarMonth = fixture.CalendarMonth });
				}

				// each state is pushed from a task of its own, so the end may arrive first
				var pushed = Enumerable.Range(0, 2).Select(_ => received.TryTake(out var state, TimeSpan.FromMinutes(1)) ? state : null).ToList();
				Assert.Contains(pushed, x => x?.IsRunning == true);
				// Exactly one push reports the end, carrying the configured system and a
				// successful validity.
				var finished = pushed.Single(x => x?.IsRunning == false);
				Assert.Equal((PayrollSystemTypeWebApi.Lexware, ExportValidityTypeWebApi.Successful), (finished.PayrollSystemType, finished.Result.Validity));
			}

			// After the hub connection is closed, the stored last result refers to the generated
			// file, and the overview no longer shows a run.
			var result = (await fixture.Controller<PayrollSystemExportController>().GetLastExportResultAsync()).Result;
			Assert.False(fixture.Controller<PayrollSystemExportController>().GetExportOverview().IsRunning);
			// The stored document is read as a zip whose entry is named Export_ followed by the
			// month as yyyy.MM and .txt.
			using (var file = ZipFile.Read(await DependencyResolving.GetResolver().Resolve<IUserDocumentCore>().GetUserDocumentFileContentAsync(result.ExportFileId.Value)))
			using (var reader = new StreamReader(file[$"Export_{fixture.Month:yyyy.MM}.txt"].OpenReader()))
			{
				// The expected line is semicolon-separated: year, month, staff number 7, wage type
				// external id 100 and the hours, for example 176 for a month of 22 working days.
				Assert.Contains($"{fixture.Month.Year};{fixture.Month.Month};7;100;{8 * fixture.WorkingDaysOfMonth}", reader.ReadToEnd());
			}
		}

		[Fact]
		public async Task StartupLeavesTheModuleOffWithoutValidLicence()
		{
			// Without a valid licence, ConfigureAsync leaves the module deactivated, even though
			// the fixture ran its setup steps directly.
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebPayrollSystemExport));
		}
	}
}
