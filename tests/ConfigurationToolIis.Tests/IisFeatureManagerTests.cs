/*
 * Checks IisFeatureManager and DismCliUtils without a real Windows image. The constructor points
 * the static DismApi.OnlineFeaturesPath at a per-test XML file, WriteFeatures fills it with the
 * IIS feature list in chosen states, and Dispose deletes it. Each test writes the file first and
 * then either asks for the combined activation state, or activates the features and checks the
 * result and the progress events. The last test parses dism command-line output text directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Dism;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features;
using Microsoft.Dism;
using Xunit;

namespace ConfigurationToolIis.Tests
{
	public class IisFeatureManagerTests : IDisposable
	{
		/// <summary>The features needed on an OS the list does not name (here: not Windows).</summary>
		private static readonly string[] iisFeatures =
		{
			"IIS-WebServerRole", "IIS-WebServer", "IIS-ApplicationDevelopment", "IIS-ASP", "IIS-ASPNET45", "IIS-ISAPIExtensions",
			"IIS-ISAPIFilter", "IIS-ManagementConsole", "IIS-NetFxExtensibility45", "NetFx4Extended-ASPNET45", "IIS-WebSockets"
		};

		/// <summary>
		/// Unique per test instance, so no test sees another test's feature states.
		/// </summary>
		private readonly string featuresFile = Path.Combine(Path.GetTempPath(), "dism-" + Guid.NewGuid().ToString("N") + ".xml");

		public IisFeatureManagerTests()
		{
			DismApi.OnlineFeaturesPath = featuresFile;
		}

		public void Dispose()
		{
			// File.Delete does not throw when the file was never written, as in the null row of
			// the theory.
			File.Delete(featuresFile);
		}

		/// <summary>Writes the image's features: all in the given state, the last one as given.</summary>
		private void WriteFeatures(string state, string lastFeature, string lastState, bool lastNeedsRestart = false)
		{
			// Ten features get the shared state, and the last slot holds lastFeature in place of
			// IIS-WebSockets. With "Other-Feature", for example, IIS-WebSockets is missing
			// altogether. The bool is written as "true" or "false".
			var features = iisFeatures.Take(iisFeatures.Length - 1).Select(name => new XElement("feature", new XAttribute("name", name), new XAttribute("state", state)))
				.Append(new XElement("feature", new XAttribute("name", lastFeature), new XAttribute("state", lastState), new XAttribute("restartRequired", lastNeedsRestart)));
			new XElement("features", features).Save(featuresFile);
		}

		/// <summary>
		/// All features installed gives AllFeaturesAreEnabled, and IIS-WebSockets only staged gives
		/// AtLeastOneFeatureIsNotEnabled. A pending install with the rest installed asks for a
		/// restart, but with the rest staged the not-enabled result wins. A missing required
		/// feature, or no file at all, gives Failed.
		/// </summary>
		[Theory]
		[InlineData("Installed", "IIS-WebSockets", "Installed", DismFeatureActivationStateType.AllFeaturesAreEnabled)]
		[InlineData("Installed", "IIS-WebSockets", "Staged", DismFeatureActivationStateType.AtLeastOneFeatureIsNotEnabled)]
		[InlineData("Installed", "IIS-WebSockets", "InstallPending", DismFeatureActivationStateType.RestartIsRequired)]
		[InlineData("Staged", "IIS-WebSockets", "InstallPending", DismFeatureActivationStateType.AtLeastOneFeatureIsNotEnabled)]
		[InlineData("Installed", "Other-Feature", "Installed", DismFeatureActivationStateType.Failed)]
		[InlineData(null, null, null, DismFeatureActivationStateType.Failed)]
		public async Task ReportsTheActivationStateOfTheIisFeatures(string state, string lastFeature, string lastState, DismFeatureActivationStateType expected)
		{
			// With a null state no file is written, so the manager finds no feature list.
			if (state != null)
			{
				WriteFeatures(state, lastFeature, lastState);
			}

			Assert.Equal(expected, await IisFeatureManager.GetWindowsFeaturesActivationStateAsync());
		}

		[Fact]
		public async Task ActivatesAllIisFeaturesWithProgressInPercent()
		{
			// Ten features are staged and IIS-WebSockets is NotPresent, so every feature needs
			// activating.
			WriteFeatures("Staged", "IIS-WebSockets", "NotPresent");
			var featureManager = new IisFeatureManager();
			var progress = new List<double>();
			// Records every progress event so its course can be checked afterwards.
			featureManager.ProgressChanged += (sender, args) => progress.Add(args.ProgressInPercent);

			Assert.Equal(DismFeatureActivationResultType.Successful, await featureManager.ActivateAllIisFeaturesAsync());

			// Reads the file back through the state query, so the activation must have left every
			// feature installed.
			Assert.Equal(DismFeatureActivationStateType.AllFeaturesAreEnabled, await IisFeatureManager.GetWindowsFeaturesActivationStateAsync());
			// Zip pairs each value with the next one. Every difference must be non-negative, with
			// 1e-9 of slack for floating-point error, so progress never goes back.
			Assert.All(progress.Zip(progress.Skip(1), (previous, next) => next - previous), step => Assert.True(step > -1e-9));
			// The last report must equal 100 to six decimal places.
			Assert.Equal(100, progress.Last(), 6);
		}

		/// <summary>
		/// A restartRequired flag on IIS-WebSockets turns success into
		/// SuccessfulWithRestartRequired. A list without IIS-WebSockets cannot be fully activated
		/// and gives Failed.
		/// </summary>
		[Theory]
		[InlineData("IIS-WebSockets", true, DismFeatureActivationResultType.SuccessfulWithRestartRequired)]
		[InlineData("Other-Feature", false, DismFeatureActivationResultType.Failed)]
		public async Task ActivationReportsRestartAndFailure(string lastFeature, bool lastNeedsRestart, DismFeatureActivationResultType expected)
		{
			WriteFeatures("Staged", lastFeature, "Staged", lastNeedsRestart);

			Assert.Equal(expected, await new IisFeatureManager().ActivateAllIisFeaturesAsync());
		}

		/// <summary>The command-line path reads dism's feature list: pending states ask for a restart.</summary>
		[Fact]
		public void ParsesDismFeatureInfo()
		{
			// Two "Feature Name"/"State" line pairs, one per feature, separated by the platform's
			// newline.
			var info = string.Join(Environment.NewLine, "Feature Name : IIS-ASP", "State : Enabled", "Feature Name : IIS-ASPNET45", "State : Disable Pending");

			var activation = DismCliUtils.GetFeatureActivationFromDismFeatureInfo(info, out bool isRestartRequired);

			// Enabled maps to true and Disable Pending maps to false.
			Assert.Equal(new Dictionary<string, bool> { ["IIS-ASP"] = true, ["IIS-ASPNET45"] = false }, activation);
			Assert.True(isRestartRequired);
			// A State line whose text the parser does not know throws ArgumentException.
			Assert.Throws<ArgumentException>(() => DismCliUtils.GetFeatureActivationFromDismFeatureInfo("State : Aktiviert", out _));
		}
	}
}
