/*
 * Checks whether a set of Windows optional features is enabled and enables them, using the managed
 * DISM API when it initialized and otherwise running the DISM command line. The static constructor
 * initializes the API once and stores the outcome in a shared flag. Each public method reads that
 * flag to choose between its ViaApi and ViaCli helper. State queries return a
 * DismFeatureActivationStateType and activation returns a DismFeatureActivationResultType. Only
 * the API activation path reports progress, raising ProgressChanged with a percentage spread
 * across all requested features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

using Microsoft.Dism;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Dism
{
    /// <summary>
    /// Instances exist to carry the ProgressChanged subscription; the state query is static and
    /// shares the initialization flag with activation.
    /// </summary>
    public class DismHandler
    {
        /// <summary>
        /// Exit codes of the DISM command-line process, compared in ActivateFeaturesViaCliAsync;
        /// any other code maps to Failed.
        /// </summary>
        const int dismReturnCodeSuccessful = 0;
        const int dismReturnCodeSuccessfulButRestartRequired = 3010;

        static readonly ILogger logger = LoggingFactory.CreateLogger<DismHandler>();
        static readonly bool isDismApiInitialized;

        /// <summary>
        /// Runs once before first use of the type; a failed DismApi.Initialize is only logged at
        /// debug level, so every later call takes the CLI path instead of throwing.
        /// </summary>
        static DismHandler()
        {
            try
            {
                DismApi.Initialize(DismLogLevel.LogErrorsWarningsInfo);

                isDismApiInitialized = true;
            }
            catch (Exception exc)
            {
                logger.Debug("dism could not be initialized", exc);

                isDismApiInitialized = false;
            }
        }

        /// <summary>
        /// True only when the API path is used, since the CLI activation path never raises
        /// ProgressChanged.
        /// </summary>
        public static bool IsProgressAvailable => isDismApiInitialized;

        /// <summary>
        /// Raised from inside the DISM progress callback during API activation, so handlers may run
        /// on a thread-pool thread rather than the caller's.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;


        public static async Task<DismFeatureActivationStateType> GetWindowsFeaturesActivationStateAsync(
            IEnumerable<string> windowsFeatures)
        {
            if (isDismApiInitialized)
            {
                logger.Debug("dism api was initialized, use dism api for getting windows feature activation state");

                return await GetWindowsFeaturesActivationStateViaApiAsync(windowsFeatures);
            }

            logger.Debug(
                "dism api was NOT initialized, use dism cli for getting windows feature activation state");

            return await GetWindowsFeaturesActivationStateViaCliAsync(windowsFeatures);
        }

        /// <summary>
        /// Opens one online session on a thread-pool thread, reads the full feature list, then
        /// classifies each requested name; an exception inside GetFeatures leaves features null and
        /// yields Failed.
        /// </summary>
        static async Task<DismFeatureActivationStateType> GetWindowsFeaturesActivationStateViaApiAsync(
            IEnumerable<string> windowsFeatures)
        {
            DismFeatureCollection features = null;

            await Task.Run(
                () =>
                {
                    using (var session = DismApi.OpenOnlineSession())
                    {
                        try
                        {
                            features = DismApi.GetFeatures(session);
                        }
                        catch (Exception exc)
                        {
                            logger.Error("cannot get features via dism", exc);
                        }
                    }
                });

            if (features == null)
            {
                return DismFeatureActivationStateType.Failed;
            }

            IList<string> disabledFeatures = new List<string>();

            bool someFeaturesRequireRestart = false;

            // Any requested name absent from the DISM list ends the scan immediately with Failed,
            // even if earlier names were already classified.
            foreach (string windowsFeature in windowsFeatures)
            {
                var dismFeature = features.FirstOrDefault(
                    feature =>
                    {
                        return feature.FeatureName == windowsFeature;
                    });

                if (dismFeature == null)
                {
                    logger.Error("expected feature " + windowsFeature + " is missing in dism feature list");

                    return DismFeatureActivationStateType.Failed;
                }

                // Installed and InstallPending skip the Add below via continue; every other state,
                // including any not listed here, breaks out of the switch and marks the feature as
                // not enabled. Example: Installed, InstallPending, Staged gives one disabled
                // feature and AtLeastOneFeatureIsNotEnabled, because disabled features are checked
                // before the restart flag.
                switch (dismFeature.State)
                {
                    case DismPackageFeatureState.InstallPending:
                    {
                        someFeaturesRequireRestart = true;

                        continue;
                    }
                    case DismPackageFeatureState.NotPresent:
                    {
                        break;
                    }
                    case DismPackageFeatureState.UninstallPending:
                    {
                        break;
                    }
                    case DismPackageFeatureState.Staged:
                    {
                        break;
                    }
                    case DismPackageFeatureState.Resolved:
                    {
                        break;
                    }
                    case DismPackageFeatureState.Superseded:
                    {
                        break;
                    }
                    case DismPackageFeatureState.PartiallyInstalled:
                    {
                        break;
                    }
                    case DismPackageFeatureState.Installed:
                    {
                        continue;
                    }
                }

                disabledFeatures.Add(windowsFeature);
            }

            if (disabledFeatures.Any())
            {
                string featureListAsString = disabledFeatures.Aggregate(
                    ((prev, current) =>
                    {
                        return prev + current;
                    }));

                logger.Info("non activated Windows features: " + featureListAsString);

                return DismFeatureActivationStateType.AtLeastOneFeatureIsNotEnabled;
            }

            // Reached only when every feature is Installed or InstallPending; a single pending
            // feature is enough for RestartIsRequired.
            if (someFeaturesRequireRestart)
            {
                return DismFeatureActivationStateType.RestartIsRequired;
            }

            return DismFeatureActivationStateType.AllFeaturesAreEnabled;
        }

        /// <summary>
        /// Runs DISM with English output so the text can be parsed, reads standard output to the
        /// end, and maps it to a name-to-enabled dictionary plus a restart flag; any exception in
        /// these steps yields Failed.
        /// </summary>
        static async Task<DismFeatureActivationStateType> GetWindowsFeaturesActivationStateViaCliAsync(
            IEnumerable<string> windowsFeatures)
        {
            bool areAllFeaturesActivated;
            bool isRestartRequired;

            try
            {
                string dismOutput = await DismCliUtils.StartDismProcess("/online /Get-Features /English", false)
                    .StandardOutput.ReadToEndAsync();

                var featureActivationFromDismInfo =
                    DismCliUtils.GetFeatureActivationFromDismFeatureInfo(dismOutput, out isRestartRequired);

                areAllFeaturesActivated = AreAllIisFeaturesActivated(featureActivationFromDismInfo,
                    windowsFeatures);
            }
            catch (Exception exc)
            {
                logger.Error("could not get windows feature activation state via cli", exc);

                return DismFeatureActivationStateType.Failed;
            }

            // Unlike the API path, a pending restart takes precedence here over features that are
            // not enabled.
            if (isRestartRequired)
            {
                return DismFeatureActivationStateType.RestartIsRequired;
            }

            if (areAllFeaturesActivated)
            {
                return DismFeatureActivationStateType.AllFeaturesAreEnabled;
            }

            return DismFeatureActivationStateType.AtLeastOneFeatureIsNotEnabled;
        }

        /// <summary>
        /// Checks every name rather than stopping at the first problem so that each missing or
        /// disabled feature is logged; a name absent from the dictionary counts as not activated,
        /// and an empty name list returns true.
        /// </summary>
        static bool AreAllIisFeaturesActivated(IDictionary<string, bool> featureActivation,
            IEnumerable<string> necessaryWindowsFeatures)
        {
            CheckUtils.EnsureNotNull(featureActivation);

            bool featureActivationIsOk = true;

            foreach (string windowsFeature in necessaryWindowsFeatures)
            {
                bool windowsFeatureIsActivated;

                if (featureActivation.TryGetValue(windowsFeature,
                    out windowsFeatureIsActivated))
                {
                    if (!windowsFeatureIsActivated)
                    {
                        logger.Info("Windows feature " + windowsFeature + " is not activated");

                        featureActivationIsOk = false;
                    }
                }
                else
                {
                    logger.Warn("Windows feature " + windowsFeature + " is missing in feature info of dism");

                    featureActivationIsOk = false;
                }
            }

            return featureActivationIsOk;
        }

        /// <summary>
        /// Instance method because the API path raises ProgressChanged on this object.
        /// </summary>
        public async Task<DismFeatureActivationResultType> ActivateFeaturesAsync(IEnumerable<string> featureNames)
        {
            if (isDismApiInitialized)
            {
                logger.Debug("dism api was initialized, use dism api to activate features");

                return await ActivateFeaturesViaApiAsync(featureNames);
            }

            logger.Debug("dism api was NOT initialized, use dism api to activate features");

            return await ActivateFeaturesViaCliAsync(featureNames);
        }

        /// <summary>
        /// featureNames is enumerated by Count and by ElementAt on every iteration, so it must
        /// yield the same items in the same order each time. An empty sequence runs no iterations
        /// and returns Successful.
        /// </summary>
        async Task<DismFeatureActivationResultType> ActivateFeaturesViaApiAsync(
            IEnumerable<string> featureNames)
        {
            int featureAmount = featureNames.Count();
            double percentSharePerFeature = 1.0 / featureAmount;

            bool isRestartRequired = false;

            bool wasInternalDismErrorGenerated = false;

            // Each Task.Run is awaited before the next index, so features are enabled one at a
            // time, each in its own online session, and i in the progress callback is the current
            // feature's index.
            for (int i = 0; i < featureAmount; i++)
            {
                string featureName = featureNames.ElementAt(i);

                await Task.Run(
                    () =>
                    {
                        using (var session = DismApi.OpenOnlineSession())
                        {
                            try
                            {
                                DismApi.EnableFeatureByPackageName(session, featureName, null, false, true, null,
                                    progress =>
                                    {
                                        // The value is in percent. Example: 4 features, i = 2,
                                        // progress 50 of 100 gives (0.25 * 2 + 0.5 * 0.25) * 100 =
                                        // 62.5.
                                        double percentForPreviousFeatures = percentSharePerFeature * i;
                                        double percentForCurrentFeature = progress.Current * 1.0 / progress.Total *
                                                                          percentSharePerFeature;

                                        double totalPercent = (percentForPreviousFeatures + percentForCurrentFeature) * 100;

                                        FireProgressChangedEvent(totalPercent);
                                    });
                            }
                            catch (DismRebootRequiredException)
                            {
                                isRestartRequired = true;
                            }
                            catch (Exception exc)
                            {
                                logger.Error(
                                    "internal dism error occured during activation of Windows feature " +
                                    featureName,
                                    exc);

                                throw;
                            }
                        }
                    });
            }

            if (wasInternalDismErrorGenerated)
            {
                return DismFeatureActivationResultType.Failed;
            }

            if (isRestartRequired)
            {
                return DismFeatureActivationResultType.SuccessfulWithRestartRequired;
            }

            return DismFeatureActivationResultType.Successful;
        }

        /// <summary>
        /// Enables all features with a single DISM process and waits for it to exit; only the exit
        /// code decides the result, and no progress events are raised.
        /// </summary>
        static async Task<DismFeatureActivationResultType> ActivateFeaturesViaCliAsync(
            IEnumerable<string> featureNames)
        {
            string dismArguments = DismCliUtils.GetDismArgumentsForFeatureActivationCall(featureNames);

            var process = DismCliUtils.StartDismProcess(dismArguments, true);

            await ProcessUtils.WaitForExitAsync(process);

            logger.Info(string.Format("return code of dism cli for feature activation: {0}", process.ExitCode));

            // Exit code 3010 means success with a restart required.
            if (process.ExitCode == dismReturnCodeSuccessful)
            {
                return DismFeatureActivationResultType.Successful;
            }

            if (process.ExitCode == dismReturnCodeSuccessfulButRestartRequired)
            {
                return DismFeatureActivationResultType.SuccessfulWithRestartRequired;
            }

            return DismFeatureActivationResultType.Failed;
        }

        /// <summary>
        /// The null-conditional invoke does nothing when no handler is subscribed.
        /// </summary>
        void FireProgressChangedEvent(double progressInPercent)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs(progressInPercent));
        }
    }
}
