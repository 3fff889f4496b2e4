using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using SqlServer.Sqlite;
using Unity;
using Xunit;

namespace StartupExtensions.Tests
{
	/// <summary>
	/// The database the program creates at its start, in a temporary folder, without any licence.
	/// </summary>
	public sealed class DatabaseFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "StartupExtensions.Tests." + Guid.NewGuid().ToString("N"));

		public DatabaseFixture()
		{
			Directory.CreateDirectory(folder);
			AppDomain.CurrentDomain.SetData("DataDirectory", folder);
			SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration());
		}

		public void Dispose() => Directory.Delete(folder, true);
	}

	public sealed class StartupExtensionTests : IClassFixture<DatabaseFixture>
	{
		/// <summary>
		/// LicenseCore starts a module through its StartupExtension; without a valid licence (none verifies here) the module stays
		/// inactive and the staff, Plus7 premium terminal and expiration limits keep their defaults.
		/// </summary>
		[Theory]
		[InlineData(typeof(IXSALIA.TMWeb.TMWebStaffRestriction.Extension.StartupExtension), DistributionModuleLicenseType.TMWebStaffRestriction)]
		[InlineData(typeof(IXSALIA.TMWeb.TMWebPlus7Premium.Extension.StartupExtension), DistributionModuleLicenseType.TMWebPlus7Premium)]
		[InlineData(typeof(IXSALIA.TMWeb.TMWebSoftwareUpdate.Extension.StartupExtension), DistributionModuleLicenseType.TMWebSoftwareUpdate)]
		public async Task UnlicensedModuleIsNotActivatedAndSetsNoLimit(Type startupExtension, DistributionModuleLicenseType type)
		{
			var restrictions = UnityConfig.DefaultContainer.Resolve<IRestrictionCore>();
			var limits = (await restrictions.StaffAmountRestrictionHolder.GetLimitAsync(), await restrictions.Plus7PremiumRestrictionHolder.GetLimitAsync(), await restrictions.ExpirationDateRestrictionHolder.GetLimitAsync());

			await (Task)startupExtension.GetMethod("ConfigureAsync").Invoke(null, new object[] { default(System.Threading.CancellationToken) });

			Assert.Equal(type, (DistributionModuleLicenseType)startupExtension.GetField("DistributionModuleLicenseType").GetValue(null));
			Assert.False(Activation.AreDistributionModulesActivated(type));
			Assert.Equal(limits, (await restrictions.StaffAmountRestrictionHolder.GetLimitAsync(), await restrictions.Plus7PremiumRestrictionHolder.GetLimitAsync(), await restrictions.ExpirationDateRestrictionHolder.GetLimitAsync()));
		}

		/// <summary>
		/// Behind the licence check the software-update module reads its expiration date from Feature1 as dd.MM.yyyy; anything
		/// else gives no date (logged) so startup goes on without a limit.
		/// </summary>
		[Theory]
		[InlineData("31.12.2025", "2025-12-31")]
		[InlineData("1.12.2025", null)]
		[InlineData("2025-12-31", null)]
		[InlineData(null, null)]
		public void SoftwareUpdateExpirationDateIsReadFromFeature1(string feature1, string expected)
		{
			var read = typeof(IXSALIA.TMWeb.TMWebSoftwareUpdate.Extension.StartupExtension).GetMethod("GetExpirationDateFromLicense", BindingFlags.NonPublic | BindingFlags.Static);

			var date = (Date?)read.Invoke(null, new object[] { new DistributionModuleLicenseDto { Type = DistributionModuleLicenseType.TMWebSoftwareUpdate, Feature1 = feature1 } });

			Assert.Equal(expected == null ? (Date?)null : new Date(DateTime.Parse(expected)), date);
		}
	}
}
