/*
 * Turns the staff grouping module on at startup only if its license is active. It asks the license
 * cache, records the module as activated, then runs the usable entity, Unity container and
 * database updates in that order, and logs the outcome either way.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension
{
	using System.Threading;
	using System.Threading.Tasks;

	using global::Unity;

	using IXSALIA.TMWeb.TMWebModel.License;

	using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
	using IXSALIA.Library.Utils.Logging;
	using IXSALIA.TMWeb.TMWebUnityConfig;
	using IXSALIA.TMWeb.TMWebUtils;

	public static partial class StartupExtension
	{
		/// <summary>
		/// Used for the license check, the activation record, the module's Unity configuration and
		/// the log messages alike.
		/// </summary>
		public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebStaffGrouping;
		
		private static readonly ILogger logger = LoggingFactory.CreateLogger(type: typeof(StartupExtension));

		public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
		{
			ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache = UnityConfig.DefaultContainer.Resolve<ILoadedDistributionModuleLicenseCache>();
			bool isLicenseActivated = await loadedDistributionModuleLicenseCache.IsActivatedAsync(
				moduleType: DistributionModuleLicenseType,
				cancellationToken: cancellationToken).ConfigureAwait(false);

			// With an inactive license nothing is recorded or configured; the method logs and
			// returns.
			if (isLicenseActivated == false)
			{
				logger.Info(message: $"license for {DistributionModuleLicenseType} distribution module is missing or invalid");

				return;
			}

			// Recorded before the updates so that the activation check in UpdateUnityConfiguration
			// can count this module as active.
			TMWebUtils.Activation.AddActivatedDistributionModule(
				distributionModuleType: DistributionModuleLicenseType);

			UpdateUsableEntities();
			UpdateUnityConfiguration();
			UpdateDatabase();

			logger.Info(message: $"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
		}

		private static void UpdateUnityConfiguration()
		{
			UnityConfig.LoadDistributionModuleUnityConfig(distributionModuleLicenseType: DistributionModuleLicenseType);
			// Observers are subscribed on the default container after this module's own
			// configuration has been loaded into it.
			SubscribeObservers(UnityConfig.DefaultContainer);

			// The combined configuration is loaded only when this module and the user role module
			// are both recorded as activated.
			if (TMWebUtils.Activation.AreDistributionModulesActivated(DistributionModuleLicenseType, DistributionModuleLicenseType.TMWebUserRole) == true)
			{
				UnityConfig.LoadUnityConfig(unityConfigName: UnityConfigurationNames.StaffGroupingAndUserRoleDistributionModuleConfiguration);
			}
		}
		
		/// <summary>
		/// Has no body, so calling it changes nothing.
		/// </summary>
		private static void UpdateDatabase()
		{
		}
	}
}
