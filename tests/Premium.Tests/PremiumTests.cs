/*
 * Exercises the Premium module against a real database. PremiumFixture creates that database once
 * for the class in a fresh temporary folder, loads the module's container and subscribes its
 * observers. The tests then reach the cores and data accessors through the dependency resolver.
 * Because every test shares that one database, each uses its own regulation numbers and definition
 * short names. A definition that new regulations pick up automatically is deactivated again right
 * after use. Premium results are checked by direct evaluation and also in the stored time
 * balances, which are recalculated after a regulation changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebPremium.Extension;
using IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using SqlServer.Sqlite;
using Xunit;

namespace Premium.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the Premium module container loaded and its observers subscribed, as the
	/// module's StartupExtension does behind the licence check.
	/// </summary>
	public sealed class PremiumFixture : IDisposable
	{
		/// <summary>
		/// The Guid makes the folder unique per fixture, so a run never meets a database left
		/// behind by another.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Premium.Tests." + Guid.NewGuid().ToString("N"));

		public PremiumFixture()
		{
			Directory.CreateDirectory(folder);
			// Connection strings that use |DataDirectory| resolve to this folder, which places the
			// database in it.
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			// The module's registrations must be loaded before the observers are subscribed,
			// because SubscribeObservers takes that container.
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebPremium);
			// SubscribeObservers is private and static, so it is called through reflection; this
			// mirrors the startup without its licence check.
			typeof(StartupExtension).GetMethod("SubscribeObservers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { UnityConfig.DefaultContainer });
		}

		/// <summary>
		/// Deleting the folder recursively also removes the database created in it.
		/// </summary>
		public void Dispose() => Directory.Delete(folder, true);
	}

	public class PremiumTests : IClassFixture<PremiumFixture>
	{
		/// <summary>
		/// Every call resolves anew through the resolver, so tests always get what the module's
		/// container provides.
		/// </summary>
		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		/// <summary>
		/// Creates an active overtime definition whose name and short name derive from shortName,
		/// so callers pass a short name no other test uses.
		/// </summary>
		private static Task<PremiumDefinitionDto> CreateOvertimeDefinitionAsync(string shortName)
			=> Resolve<IPremiumDefinitionCore>().CreatePremiumDefinitionAsync(new PremiumDefinitionDto { Name = "Überstunden " + shortName, ShortName = shortName, PremiumType = PremiumType.OvertimePremium, IsActive = true });

		[Fact]
		public async Task PremiumDefinitionIsCreatedDeactivatedReactivatedAndDeleted()
		{
			var definitions = Resolve<IPremiumDefinitionCore>();
			var definition = await CreateOvertimeDefinitionAsync("UEL");
			// A new definition is used by nothing yet, so it is expected to be deletable.
			Assert.True(definition.IsDeletable);

			await definitions.DeactivatePremiumDefinitionAsync(definition.Id);
			// After deactivation the definition must be missing from the minimum list;
			// reactivation brings it back.
			Assert.DoesNotContain(await definitions.GetMinimumPremiumDefinitionsAsync(), x => x.Id == definition.Id);
			await definitions.ReactivatePremiumDefinitionAsync(definition.Id);
			Assert.Contains(await definitions.GetPremiumDefinitionsAsync(), x => x.Id == definition.Id);

			await definitions.DeletePremiumDefinitionAsync(definition.Id);
			// The final check after deletion uses the overload with false.
			Assert.DoesNotContain(await definitions.GetPremiumDefinitionsAsync(false), x => x.Id == definition.Id);
		}

		[Theory]
		[InlineData(false, 10, 120)]
		[InlineData(true, 1, 60)]
		public async Task OvertimePremiumOfARegulationIsEvaluatedAndItsDefinitionIsNotDeletable(bool restrictToCreditedTime, int hoursWithAbsence, int expectedMinutes)
		{
			var regulations = Resolve<IPremiumRegulationDataAccessor>();
			// Short name and regulation number derive from hoursWithAbsence, so the two cases of
			// this theory differ in the shared database.
			var definition = await CreateOvertimeDefinitionAsync("UE" + hoursWithAbsence);
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = hoursWithAbsence, Name = "Regelung " + hoursWithAbsence });
			// Linking the definition to the regulation through an overtime premium is what later
			// makes the definition non-deletable.
			await regulations.CreateOvertimePremiumAsync(regulation.Id, definition.Id);

			// Evaluates directly from a base DTO. The regulation is reloaded so that it includes
			// the premium added just before.
			var evaluation = Resolve<IPremiumCalculationCore>().CalculateEvaluatedPremiums(new PremiumCalculationBaseDto
			{
				Date = new Date(2024, 3, 5),
				PremiumRegulation = await Resolve<IPremiumRegulationDataAccessor>().GetPremiumRegulationAsync(regulation.Id),
				TotalOvertime = TimeSpan.FromHours(2),
				TotalTimeWithAbsenceTime = TimeSpan.FromHours(hoursWithAbsence),
				RestrictPremiumBasesToCreditedWorkingTime = restrictToCreditedTime
			});

			// Worked numbers: with 2 hours of overtime, the unrestricted case yields 120 minutes;
			// restricted to credited time with 1 hour of time with absence, it yields 60.
			Assert.Equal(TimeSpan.FromMinutes(expectedMinutes), evaluation.OverallPremium);
			// The definition is now in use, so it reports as not deletable and an attempt to
			// delete it throws.
			Assert.False((await Resolve<IPremiumDefinitionCore>().GetPremiumDefinitionAsync(definition.Id)).IsDeletable);
			await Assert.ThrowsAsync<PremiumDefinitionIsNotDeletableException>(() => Resolve<IPremiumDefinitionCore>().DeletePremiumDefinitionAsync(definition.Id));
		}

		[Fact]
		public async Task RegulationInNoContractHasNoFirstWorkingDay()
		{
			var regulations = Resolve<IPremiumRegulationDataAccessor>();
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = 99, Name = "Ohne Vertrag" });

			// The method is reached through the concrete accessor class. A regulation assigned to
			// no contract has no first working day, so the result is null.
			Assert.Null(await ((PremiumRegulationDataAccessor)regulations).GetFirstWorkingDayWithAssignedPremiumRegulationInAssignedContractAsync(regulation.Id, default));
		}

		[Fact]
		public async Task PremiumRegulationIsCreatedEditedCopiedAndDeleted()
		{
			var regulations = Resolve<IPremiumRegulationCore>();
			var definitions = Resolve<IPremiumDefinitionCore>();
			// Because of IsAddedAutomaticallyToNewPremiumRegulation, the regulation created next
			// comes with an overtime premium of this definition.
			var definition = await definitions.CreatePremiumDefinitionAsync(new PremiumDefinitionDto { Name = "Überstunden neu", ShortName = "UEN", PremiumType = PremiumType.OvertimePremium, IsActive = true, IsAddedAutomaticallyToNewPremiumRegulation = true });
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = 200, Name = "Regelung" });
			// so that the regulations of the other tests get no premium of it
			await definitions.DeactivatePremiumDefinitionAsync(definition.Id);
			// The premium returned at creation is edited below and reused for the edit call.
			var premium = regulation.OvertimePremiums.Single();
			Assert.Equal(definition.Id, premium.PremiumDefinitionId);

			await regulations.EditPremiumRegulationAsync(new MinimumPremiumRegulationDto { Id = regulation.Id, Number = 200, Name = "Geändert" });
			// Sets the percentage on the premium's single configuration; Single throws if there is
			// not exactly one.
			premium.Configurations.Single().PercentalPremium = 0.5;
			await regulations.EditOvertimePremiumAsync(regulation.Id, premium);
			// The copy gets a new number and must carry the definition and the edited percentage
			// along.
			var copy = await regulations.CopyPremiumRegulationAsync(regulation.Id, new MinimumPremiumRegulationDto { Number = 201, Name = "Kopie" });

			Assert.Equal("Geändert", (await regulations.GetPremiumRegulationAsync(regulation.Id)).Name);
			Assert.Equal((definition.Id, 0.5), (copy.OvertimePremiums.Single().PremiumDefinitionId, copy.OvertimePremiums.Single().Configurations.Single().PercentalPremium));
			await regulations.DeletePremiumRegulationAsync(copy.Id);
			Assert.DoesNotContain(await regulations.GetMinimumPremiumRegulationsAsync(), x => x.Id == copy.Id);
			// The copy is already deleted, so a second delete must throw not found.
			await Assert.ThrowsAsync<PremiumRegulationNotFoundException>(() => regulations.DeletePremiumRegulationAsync(copy.Id));
		}

		[Fact]
		public async Task PremiumIsAddedOnceForAnActiveDefinitionAndKeptValid()
		{
			var regulations = Resolve<IPremiumRegulationCore>();
			var definition = await CreateOvertimeDefinitionAsync("UER");
			// A second definition is deactivated before use, to check that a deactivated
			// definition can't be added.
			var deactivated = await CreateOvertimeDefinitionAsync("UED");
			await Resolve<IPremiumDefinitionCore>().DeactivatePremiumDefinitionAsync(deactivated.Id);
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = 300, Name = "Regeln" });
			var premium = await regulations.CreateOvertimePremiumAsync(regulation.Id, definition.Id);
			// From lies after To, an inverted range that EditOvertimePremiumAsync must reject.
			premium.Configurations.Single().From = TimeSpan.FromHours(2);
			premium.Configurations.Single().To = TimeSpan.FromHours(1);

			// Adding the same definition to the same regulation a second time must fail.
			await Assert.ThrowsAsync<PremiumOfPremiumDefinitionIsAlreadyUsedInRegulationException>(() => regulations.CreateOvertimePremiumAsync(regulation.Id, definition.Id));
			await Assert.ThrowsAsync<DeactivatedPremiumDefinitionCanNotBeAddedToPremiumRegulationException>(() => regulations.CreateOvertimePremiumAsync(regulation.Id, deactivated.Id));
			await Assert.ThrowsAsync<OvertimePremiumIsInvalidException>(() => regulations.EditOvertimePremiumAsync(regulation.Id, premium));
		}

		/// <summary>
		/// Two staff under a contract with a premium regulation (8 hours from Monday to Friday) who came at 8:00 and went at 18:30
		/// on a Tuesday two months back; halving the overtime premium recalculates their time balances (waiting up to 20 s).
		/// </summary>
		[Fact]
		public async Task StaffUnderAContractWithARegulationGetItsPremiumsAndAreRecalculatedOnItsChange()
		{
			var regulations = Resolve<IPremiumRegulationCore>();
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = 400, Name = "Vertrag" }, false);
			var premium = await regulations.CreateOvertimePremiumAsync(regulation.Id, (await CreateOvertimeDefinitionAsync("UEV")).Id);
			var weeklyWorkSchedules = Resolve<IWeeklyWorkScheduleCore>();
			var week = await weeklyWorkSchedules.CreateWeeklyWorkScheduleAsync(new CreateWeeklyWorkScheduleDto { Number = 1, Name = "Woche" });
			// One working-day schedule of 8 hours, assigned to Monday through Friday below; the
			// weekend days get nothing.
			var workingDay = await weeklyWorkSchedules.CreateDailyWorkScheduleAsync(new DailyWorkScheduleOfWeeklyWorkScheduleDto { WeeklyWorkScheduleId = week.Id, Name = "Arbeitstag", IsWorkingDay = true, AllocatedTime = TimeSpan.FromHours(8) });
			var editedWeek = week.ToEditWeeklyWorkScheduleDto();
			editedWeek.SetWorkScheduleOnDayOfWeeks(workingDay.Id, new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
			await weeklyWorkSchedules.EditWeeklyWorkScheduleAsync(editedWeek);
			var contracts = Resolve<IContractCore>();
			// The default contract is the template; CreateContractAsync stores it as a new
			// contract with the schedule and regulation set here.
			var contract = await contracts.GetDefaultContractAsync();
			contract.Name = "Zuschlag";
			contract.WeeklyWorkScheduleId = week.Id;
			contract.PremiumRegulationSettings = new PremiumRegulationSettingsDto { SourceType = PremiumRegulationSourceType.Contract, PremiumRegulationId = regulation.Id };
			var contractId = (await contracts.CreateContractAsync(contract)).ContractId;
			var firstOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			// Worked example: (9 - dayOfWeek) % 7 days after the first of that month lands on its
			// first Tuesday. A Sunday (0) adds 2, a Tuesday (2) adds 0 and a Wednesday (3) adds 6.
			var bookedDay = new Date(firstOfMonth.AddMonths(-2).AddDays((9 - (int)firstOfMonth.AddMonths(-2).DayOfWeek) % 7));
			var staffIds = new long[2];
			for (int i = 0; i < 2; i++)
			{
				staffIds[i] = (await Resolve<IStaffCore>().CreateStaffAsync(new CreateStaffDto { StaffNumber = 400 + i, Forename = "Erika", Surname = "Zuschlag" + i })).Id;
				// The assignment starts a month before the booked month, so the booked day lies
				// inside it.
				await contracts.CreateContractAssignmentAsync(new ContractAssignmentDataDto { StaffId = staffIds[i], ContractId = contractId, StartOfAssignment = new Date(firstOfMonth.AddMonths(-3)) });
				// Each staff comes at 8:00 and goes at 18:30 on the booked day.
				foreach (var (type, hours) in new[] { (BookingType.Come, 8.0), (BookingType.Go, 18.5) })
				{
					// The DateTime has no offset of its own, so the DateTimeOffset takes the local
					// one.
					var timestamp = new DateTimeOffset(bookedDay.DateTime.AddHours(hours));
					await Resolve<ITimeBookingCore>().CreateTimeBookingAsync(new CreateTimeBookingDto { StaffId = staffIds[i], BookingType = type, Origin = BookingOriginType.OnlineWebBooking, ClientTimestamp = timestamp, ServerTimestamp = timestamp, CalculationTimestamp = timestamp });
				}
			}

			foreach (var staffId in staffIds)
			{
				// 10.5 hours of attendance minus the 8 allocated leaves 2.5 hours, the 150 minutes
				// expected here.
				Assert.Equal(TimeSpan.FromMinutes(150), (await Resolve<IWorkingDayCalculationCompositionCore>().GetEvaluatedWorkingDaysAsync(staffId, bookedDay)).Evaluation.PremiumEvaluation.OverallPremium);
			}

			// Halving the percentage should halve the premium, from 150 to 75 minutes.
			premium.Configurations.Single().PercentalPremium = 0.5;
			await regulations.EditOvertimePremiumAsync(regulation.Id, premium);
			var premiums = new TimeSpan[0];
			// Polls up to 100 times at 200 ms, about 20 seconds, until both balance entries show
			// 75 minutes, since the recalculation may finish after the edit returns.
			for (int attempt = 0; attempt < 100 && !(premiums.Length == 2 && premiums.All(x => x == TimeSpan.FromMinutes(75))); attempt++)
			{
				await Task.Delay(200);
				premiums = (await Resolve<ITimeBalanceDataAccessor>().GetTimeBalanceEntriesForWorkingDaysAsync(new DateFrame(bookedDay, bookedDay), staffIds)).Select(x => x.Premium).ToArray();
			}

			// If polling ran out, this reports the last values read.
			Assert.Equal(new[] { TimeSpan.FromMinutes(75), TimeSpan.FromMinutes(75) }, premiums);
		}

		[Fact]
		public async Task PremiumStartupLeavesTheModuleOffWithoutValidLicence()
		{
			// In the test setup no valid licence exists, so configuring must leave the Premium
			// module deactivated.
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebPremium));
		}
	}
}
