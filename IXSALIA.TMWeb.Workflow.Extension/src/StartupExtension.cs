/*
 * Activates the workflow distribution module at startup. ConfigureAsync first checks the module's
 * license through the license cache; if it is not activated, it logs this and stops with nothing
 * changed. Otherwise it records the module as activated and adds every user right of the Workflows
 * category to the usable rights. It then sets the workflow user limit from the valid license,
 * loads the module's Unity configuration and subscribes the hub observer to the workflow change
 * aggregator. One resolver serves every step and is disposed when ConfigureAsync ends.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.Workflow.Extension.Core;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.Hubs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension {
	public static partial class StartupExtension {
		/// <summary>
		/// Key under which the license is checked, the module is recorded as activated and its
		/// Unity configuration is loaded.
		/// </summary>
		public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebWorkflow;

		private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

		public static async Task ConfigureAsync(CancellationToken cancellationToken = default) {
			using IDependencyResolver resolver = DependencyResolving.GetResolver();
			ILoadedDistributionModuleLicenseCache loadedActivations = resolver.Resolve<ILoadedDistributionModuleLicenseCache>();
			// A missing or invalid license is logged at info level and not thrown, so startup goes
			// on without the module.
			if (!await loadedActivations.IsActivatedAsync(DistributionModuleLicenseType, cancellationToken)) {
				logger.Info(string.Format("license for {0} distribution module is missing or invalid", DistributionModuleLicenseType));
				return;
			}

			Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);
			UpdateUsableEntities();

			// The user limit is set before the module's Unity configuration is loaded, because the
			// load follows it in UpdateUnityConfiguration.
			await UpdateUnityConfiguration(resolver, cancellationToken);
			UpdateDatabase();
			logger.Info(string.Format("license for {0} distribution module is valid and loaded", DistributionModuleLicenseType));
		}

		/// <summary>
		/// The resolver must still be alive for all three steps, which is why ConfigureAsync awaits
		/// this before its using scope ends.
		/// </summary>
		private static async Task UpdateUnityConfiguration(IDependencyResolver resolver, CancellationToken cancellationToken = default) {
			CheckUtils.EnsureNotNull(resolver);
			await SetWorkflowUserLimitAsync(resolver, cancellationToken);
			UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
			SubscribeObservers(resolver);
		}

		/// <summary>
		/// The workflow cores share the module's one <see cref="WorkflowChangeEventAggregator" />; its observer pushes the
		/// added and edited workflows to their creators over the workflow hub.
		/// </summary>
		private static void SubscribeObservers(IDependencyResolver resolver) {
			// One observer instance is created per call, so each call of this method adds another
			// subscriber.
			resolver.Resolve<WorkflowChangeEventAggregator>().SubscribeMany(new IObserver<IEnumerable<WorkflowChangedEvent>>[] { new ObserverForWorkflowHubConnector() });
		}

		private static async Task SetWorkflowUserLimitAsync(IDependencyResolver resolver, CancellationToken cancellationToken = default) {
			CheckUtils.EnsureNotNull(resolver);
			ILicenseCore licenseCore = resolver.Resolve<ILicenseCore>();
			IRestrictionCore restrictionCore = resolver.Resolve<IRestrictionCore>();
			// The valid license's Feature1 text is read as the user limit. int.Parse throws on
			// text that is not a number, which ends ConfigureAsync before the Unity configuration
			// loads or observers subscribe.
			int userLimit = int.Parse((await licenseCore.GetValidLicenseAsync(DistributionModuleLicenseType, cancellationToken)).Feature1);
			restrictionCore.WorkflowRestrictionHolder.SetLimit(userLimit);
		}

		/// <summary>
		/// Makes the workflow rights usable.
		/// </summary>
		private static void UpdateUsableEntities() {
			// As a set union, this adds only rights not already present, so a repeated call leaves
			// the set unchanged.
			UsableEntities.UsableRights.UnionWith(EnumUtils.GetValues<UserRightType>()
				.Where(right => UserRightDto.GetCategoryOfUserRightType(right) == UserRightCategory.Workflows));
		}

		private static void UpdateDatabase() {
		}
	}
}
