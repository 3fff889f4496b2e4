using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebPremium.Extension;
using IXSALIA.TMWeb.TMWebPremium.Extension.DataAccessor;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using SqlServer.Sqlite;
using Xunit;

namespace Premium.Tests
{
	/// <summary>
	/// The program's database in a temporary folder with the Premium module container loaded (behind the licence check).
	/// </summary>
	public sealed class PremiumFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "Premium.Tests." + Guid.NewGuid().ToString("N"));

		public PremiumFixture()
		{
			Directory.CreateDirectory(folder);
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebPremium);
		}

		public void Dispose() => Directory.Delete(folder, true);
	}

	public class PremiumTests : IClassFixture<PremiumFixture>
	{
		private static T Resolve<T>() => DependencyResolving.GetResolver().Resolve<T>();

		private static Task<PremiumDefinitionDto> CreateOvertimeDefinitionAsync(string shortName)
			=> Resolve<IPremiumDefinitionCore>().CreatePremiumDefinitionAsync(new PremiumDefinitionDto { Name = "Überstunden " + shortName, ShortName = shortName, PremiumType = PremiumType.OvertimePremium, IsActive = true });

		[Fact]
		public async Task PremiumDefinitionIsCreatedDeactivatedReactivatedAndDeleted()
		{
			var definitions = Resolve<IPremiumDefinitionCore>();
			var definition = await CreateOvertimeDefinitionAsync("UEL");
			Assert.True(definition.IsDeletable);

			await definitions.DeactivatePremiumDefinitionAsync(definition.Id);
			Assert.DoesNotContain(await definitions.GetMinimumPremiumDefinitionsAsync(), x => x.Id == definition.Id);
			await definitions.ReactivatePremiumDefinitionAsync(definition.Id);
			Assert.Contains(await definitions.GetPremiumDefinitionsAsync(), x => x.Id == definition.Id);

			await definitions.DeletePremiumDefinitionAsync(definition.Id);
			Assert.DoesNotContain(await definitions.GetPremiumDefinitionsAsync(false), x => x.Id == definition.Id);
		}

		[Theory]
		[InlineData(false, 10, 120)]
		[InlineData(true, 1, 60)]
		public async Task OvertimePremiumOfARegulationIsEvaluatedAndItsDefinitionIsNotDeletable(bool restrictToCreditedTime, int hoursWithAbsence, int expectedMinutes)
		{
			var regulations = Resolve<IPremiumRegulationDataAccessor>();
			var definition = await CreateOvertimeDefinitionAsync("UE" + hoursWithAbsence);
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = hoursWithAbsence, Name = "Regelung " + hoursWithAbsence });
			await regulations.CreateOvertimePremiumAsync(regulation.Id, definition.Id);

			var evaluation = Resolve<IPremiumCalculationCore>().CalculateEvaluatedPremiums(new PremiumCalculationBaseDto
			{
				Date = new Date(2024, 3, 5),
				PremiumRegulation = await Resolve<IPremiumRegulationDataAccessor>().GetPremiumRegulationAsync(regulation.Id),
				TotalOvertime = TimeSpan.FromHours(2),
				TotalTimeWithAbsenceTime = TimeSpan.FromHours(hoursWithAbsence),
				RestrictPremiumBasesToCreditedWorkingTime = restrictToCreditedTime
			});

			Assert.Equal(TimeSpan.FromMinutes(expectedMinutes), evaluation.OverallPremium);
			Assert.False((await Resolve<IPremiumDefinitionCore>().GetPremiumDefinitionAsync(definition.Id)).IsDeletable);
			await Assert.ThrowsAsync<PremiumDefinitionIsNotDeletableException>(() => Resolve<IPremiumDefinitionCore>().DeletePremiumDefinitionAsync(definition.Id));
		}

		[Fact]
		public async Task RegulationInNoContractHasNoFirstWorkingDay()
		{
			var regulations = Resolve<IPremiumRegulationDataAccessor>();
			var regulation = await regulations.CreatePremiumRegulationAsync(new MinimumPremiumRegulationDto { Number = 99, Name = "Ohne Vertrag" });

			Assert.Null(await ((PremiumRegulationDataAccessor)regulations).GetFirstWorkingDayWithAssignedPremiumRegulationInAssignedContractAsync(regulation.Id, default));
		}

		[Fact]
		public async Task PremiumStartupLeavesTheModuleOffWithoutValidLicence()
		{
			await StartupExtension.ConfigureAsync();

			Assert.False(Activation.AreDistributionModulesActivated(DistributionModuleLicenseType.TMWebPremium));
		}
	}
}
