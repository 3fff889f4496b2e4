/*
 * Wraps the command-line DISM tool: it locates dism.exe in the system directory, starts it with or
 * without a visible console window, builds the arguments that enable a list of Windows features,
 * and parses DISM's feature-info text into a map from feature name to enabled state. Parsing
 * depends on the English prefixes in these constants and the state words in GetStateFromString.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Dism
{
    public static class DismCliUtils
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(DismCliUtils));

        /// <summary>
        /// Matched only at the very start of a line, with the spaces around the colon; the parser
        /// skips any other line.
        /// </summary>
        private const string featureNamePrefix = "Feature Name : ";
        private const string statePrefix = "State : ";

        /// <summary>
        /// Throws instead of returning a missing file, so StartDismProcess fails before any process
        /// is created.
        /// </summary>
        public static FileInfo GetDismExeFilePath()
        {
            var dismExe = new FileInfo(Environment.SystemDirectory + "\\dism.exe");

            if (dismExe.Exists)
            {
                logger.Debug("use " + dismExe.FullName);
            } else {
                throw new InvalidOperationException("dism.exe was not found (expected file path: " + dismExe.FullName + ")");
            }

            return dismExe;
        }

        /// <summary>
        /// Start process of DISM.
        /// </summary>
        /// <param name="arguments">Arguements for DISM.</param>
        /// <param name="isShowingCliWindow">Whether to show a batch window for the DISM call.
        ///     This option is utilized for showing progress. </param>
        /// <returns>The started process.</returns>
        public static Process StartDismProcess(string arguments, bool isShowingCliWindow = false)
        {
            if (isShowingCliWindow)
            {
                return ProcessUtils.StartProcessWithCliWindow(GetDismExeFilePath(), arguments);
            }

            return ProcessUtils.StartProcessWithNoWindow(GetDismExeFilePath(), arguments);
        }

        /// <summary>
        /// Pairs each State line with the most recent Feature Name line: "Feature Name : IIS-ASP"
        /// followed by "State : Enable Pending" gives IIS-ASP = true and sets isRestartRequired. A
        /// State line before any name line uses a null key, which Dictionary rejects. A repeated
        /// name keeps its last state, and empty input gives an empty map. Unknown state text throws
        /// ArgumentException.
        /// </summary>
        public static IDictionary<string, bool> GetFeatureActivationFromDismFeatureInfo(string dismFeatureInfo, out bool isRestartRequired)
        {
            IDictionary<string, bool> result = new Dictionary<string, bool>();
            // Empty entries are removed, so blank lines never break the pairing of names and
            // states.
            string[] lines = dismFeatureInfo.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            string currentFeatureName = null;
            isRestartRequired = false;

            foreach (string line in lines)
            {
                if (line.StartsWith(featureNamePrefix))
                {
                    currentFeatureName = line.Remove(0, featureNamePrefix.Length);
                }
                else if (line.StartsWith(statePrefix))
                {
                    bool isActivated = GetStateFromString(line.Remove(0, statePrefix.Length), out bool isRestartRequiredForFeature);
                    result[currentFeatureName] = isActivated;
                    if (isRestartRequiredForFeature)
                    {
                        isRestartRequired = true;
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// Create argument string as base for a DISM call.
        ///
        /// IMPORTANT NOTE: The result depends on the business logic
        /// and is therefore kind of arbitrary.
        /// </summary>
        public static string GetDismArgumentsForFeatureActivationCall(IEnumerable<string> necessaryIisWindowsFeatures)
        {
            // For ["IIS-WebServer", "IIS-ASP"] this yields "/Online /English /Enable-Feature
            // /NoRestart /FeatureName:IIS-WebServer /FeatureName:IIS-ASP " with a trailing space;
            // an empty list yields only the base switches.
            CheckUtils.EnsureNotNull(necessaryIisWindowsFeatures);

            var arguments = new StringBuilder();
            arguments.Append("/Online /English /Enable-Feature /NoRestart ");
            foreach (var necessaryIisWindowsFeature in necessaryIisWindowsFeatures)
            {
                arguments.Append("/FeatureName:" + necessaryIisWindowsFeature + " ");
            }

            return arguments.ToString();
        }

        /// <param name="isRestartRequired">Whether the involved state will change by restart.</param>
        private static bool GetStateFromString(string stateAsString, out bool isRestartRequired)
        {
            // Pending states return the state expected after a restart and flag that restart:
            // "Disable Pending" returns false with isRestartRequired true.
            switch (stateAsString)
            {
                case "Enabled":
                    isRestartRequired = false;
                    return true;
                case "Enable Pending":
                    isRestartRequired = true;
                    return true;
                case "Disabled":
                    isRestartRequired = false;
                    return false;
                case "Disable Pending":
                    isRestartRequired = true;
                    return false;
                default:
                    throw new ArgumentException(
                        "stateAsString is invalid (value = " + stateAsString + ")");
            }
        }
    }
}
