using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.License;
namespace IXSALIA.TMWeb.TMWebUtils {
	/// <summary>
	/// The distribution modules whose licence was found valid at startup in this process.
	/// </summary>
	public static class Activation {
		private static readonly HashSet<DistributionModuleLicenseType> activatedDistributionModules = new HashSet<DistributionModuleLicenseType>();
		private static readonly object locker = new object();

		public static void AddActivatedDistributionModule(DistributionModuleLicenseType distributionModuleType) {
			lock (locker) {
				activatedDistributionModules.Add(distributionModuleType);
			}
		}

		/// <summary>
		/// True only if every given module is activated.
		/// </summary>
		public static bool AreDistributionModulesActivated(params DistributionModuleLicenseType[] distributionModuleTypes) {
			lock (locker) {
				return distributionModuleTypes.All(activatedDistributionModules.Contains);
			}
		}
	}
}
