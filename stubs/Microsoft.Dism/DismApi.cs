// Stands in for Microsoft.Dism.DismApi (the managed DISM API over Windows' dismapi.dll): the Windows features of the
// running (online) system kept in an XML file, <features><feature name="IIS-WebServer" state="Installed"/>...</features>,
// with the states of DismPackageFeatureState; a feature marked restartRequired="true" needs a restart to be enabled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Dism
{
	public enum DismLogLevel
	{
		LogErrorsWarningsInfo = 2
	}

	public delegate void DismProgressCallback(DismProgress progress);

	public static class DismApi
	{
		/// <summary>
		/// The file holding the features of the online system, read by every new session.
		/// </summary>
		public static string OnlineFeaturesPath { get; set; } = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "dism", "features.xml");

		private static bool isInitialized;

		public static void Initialize(DismLogLevel logLevel)
		{
			isInitialized = true;
		}

		/// <summary>
		/// Opens the running system's image; DISM has to be initialized first.
		/// </summary>
		public static DismSession OpenOnlineSession()
		{
			if (!isInitialized)
			{
				throw new InvalidOperationException("The DISM API is not initialized.");
			}

			return new DismSession(OnlineFeaturesPath);
		}

		public static DismFeatureCollection GetFeatures(DismSession session)
		{
			return new DismFeatureCollection(session.Features.Elements("feature")
				.Select(feature => new DismFeature((string)feature.Attribute("name"), GetState(feature)))
				.ToList());
		}

		/// <summary>
		/// Enables the feature in the image; a feature that needs a restart is left InstallPending and
		/// DismRebootRequiredException is thrown once the change is stored. The file has no parent features, so
		/// enableAll changes nothing; packageName, limitAccess and sourcePaths have no meaning here.
		/// </summary>
		public static void EnableFeatureByPackageName(DismSession session, string featureName, string packageName, bool limitAccess,
			bool enableAll, List<string> sourcePaths, DismProgressCallback progressCallback)
		{
			var feature = session.Features.Elements("feature").FirstOrDefault(element => (string)element.Attribute("name") == featureName)
				?? throw new InvalidOperationException($"The feature \"{featureName}\" is unknown.");
			progressCallback?.Invoke(new DismProgress(0, 100));

			bool isInstalled = GetState(feature) == DismPackageFeatureState.Installed;
			bool isRestartRequired = !isInstalled && ((bool?)feature.Attribute("restartRequired") ?? false);
			if (!isInstalled)
			{
				feature.SetAttributeValue("state", (isRestartRequired ? DismPackageFeatureState.InstallPending : DismPackageFeatureState.Installed).ToString());
				session.Save();
			}

			progressCallback?.Invoke(new DismProgress(100, 100));
			if (isRestartRequired)
			{
				throw new DismRebootRequiredException();
			}
		}

		private static DismPackageFeatureState GetState(XElement feature)
		{
			return (DismPackageFeatureState)Enum.Parse(typeof(DismPackageFeatureState), (string)feature.Attribute("state"));
		}
	}
}
