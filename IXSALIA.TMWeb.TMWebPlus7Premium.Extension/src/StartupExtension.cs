/*
 * Turns on the Plus7 premium distribution module at startup, but only when its license is
 * activated. ConfigureAsync checks the license cache and, if the license is not activated, logs
 * and returns. Otherwise it registers the module, sets the terminal limit from the license on the
 * restriction holder, queues sending that limit to Plus7, and loads the module's Unity
 * configuration. The resolver lives only for that call, so it is passed to the helpers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Websocket;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using IXSALIA.TMWeb.TMWebUtils.Restriction;

namespace IXSALIA.TMWeb.TMWebPlus7Premium.Extension;

public static class StartupExtension
{
	public static readonly DistributionModuleLicenseType DistributionModuleLicenseType =
		DistributionModuleLicenseType.TMWebPlus7Premium;

	private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

	public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
	{
		using var dependencyResolver = DependencyResolving.GetResolver();
		var loadedDistributionModuleLicenseCache =
			dependencyResolver.Resolve<ILoadedDistributionModuleLicenseCache>();
		var isLicenseValid =
			await loadedDistributionModuleLicenseCache.IsActivatedAsync(DistributionModuleLicenseType, cancellationToken);
		if (isLicenseValid == false)
		{
			logger.Info($"license for {DistributionModuleLicenseType} distribution module is missing or invalid");
			return;
		}

		Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);
		UpdateUsableEntities();
		// Awaited so that the limit is set on the restriction holder before the module's Unity
		// configuration loads.
		await UpdateUnityConfigurationAsync(dependencyResolver, cancellationToken);
		UpdateDatabase();
		logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
	}

	private static void UpdateUsableEntities()
	{
	}

	private static async Task UpdateUnityConfigurationAsync(IDependencyResolver resolver,
		CancellationToken cancellationToken = default)
	{
		await SetPremiumTerminalLimitAsync(resolver, cancellationToken);
		LoadUnityConfiguration();
	}

	private static async Task SetPremiumTerminalLimitAsync(IDependencyResolver resolver,
		CancellationToken cancellationToken = default)
	{
		var licenseCore = resolver.Resolve<ILicenseCore>();
		var restrictionCore = resolver.Resolve<IRestrictionCore>();
		var plus7WebsocketCommunicationHandler = resolver.Resolve<IPlus7WebsocketCommunicationHandler>();
		var premiumTerminalLimitLicense = await licenseCore.GetValidLicenseAsync(DistributionModuleLicenseType,
			cancellationToken);
		// The license carries the limit as text in Feature1, so "25" becomes 25. int.Parse throws
		// on text that is not a number, and the exception leaves ConfigureAsync after the module
		// has already been added to Activation.
		var premiumTerminalLimit = int.Parse(premiumTerminalLimitLicense.Feature1);
		restrictionCore.Plus7PremiumRestrictionHolder.SetLimit(premiumTerminalLimit);

		// The returned task is not awaited, so startup goes on without waiting for Plus7.
		// CancellationToken.None means the caller's token cannot stop the send.
		DefaultTaskScheduler.StartNewAsync(() =>
			plus7WebsocketCommunicationHandler.SendPremiumTerminalLimitAsync(CancellationToken.None), 
			"send read terminal limit from distribution module license to plus7");
	}

	private static void LoadUnityConfiguration()
	{
		UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
	}

	private static void UpdateDatabase()
	{
	}
}
