/*
 * Decides which IIS-related Windows features the running Windows version needs, then either
 * queries their activation state or enables them through DismHandler. Activation runs on the
 * instance's own DismHandler, whose progress events are exposed through ProgressChanged, while the
 * state query calls a static DismHandler method. On Windows 7 and 8 a successful activation is
 * followed by aspnet_regiis, whose exit code can turn the result into Failed. Exceptions from DISM
 * are logged and mapped to a Failed value instead of propagating.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Common.OS;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Dism;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Features
{
    public class IisFeatureManager
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<IisFeatureManager>();


        /// <summary>
        /// Created once per manager. ProgressChanged subscribers attach directly to this handler,
        /// which only ActivateAllIisFeaturesAsync uses.
        /// </summary>
        private readonly DismHandler dismHandler;


        public IisFeatureManager()
        {
            dismHandler = new DismHandler();
        }


        #region DISM progress info
        /// <summary>
        /// Event handling evolution of the progress while running an IIS Windows feature call with DISM.
        /// Values are in percent.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged
        {
            add => dismHandler.ProgressChanged += value;
            remove => dismHandler.ProgressChanged -= value;
        }


        public static bool IsProgressAvailable => DismHandler.IsProgressAvailable;
        #endregion

        #region methods
        public static async Task<DismFeatureActivationStateType> GetWindowsFeaturesActivationStateAsync()
        {
            var necessaryIisWindowsFeatures = GetNecessaryIisWindowsFeaturesForCurrentOs();

            // Any exception is logged and turned into DismFeatureActivationStateType.Failed, so
            // callers get a value rather than an exception.
            try
            {
                return await DismHandler.GetWindowsFeaturesActivationStateAsync(necessaryIisWindowsFeatures);
            }
            catch (Exception ex)
            {
                logger.Error("getting activation state of IIS Windows features has failed", ex);
                return DismFeatureActivationStateType.Failed;
            }
        }

        /// <summary>
        /// Activate all Windows features that are necessary for IIS.
        /// </summary>
        /// <returns>Information about the re-/starting necessity of the PC.</returns>
        public async Task<DismFeatureActivationResultType> ActivateAllIisFeaturesAsync()
        {
            // The OS is detected here and again below for the aspnet_regiis decision.
            var necessaryIisWindowsFeatures = GetNecessaryIisWindowsFeaturesForCurrentOs();
            // Aggregate joins the names with commas and would throw on an empty array, but every
            // branch of GetNecessaryIisWindowsFeaturesForCurrentOs returns a non-empty list.
            logger.Info("activate the following IIS Windows features: " + necessaryIisWindowsFeatures.Aggregate((i, j) => i + ", " + j));

            DismFeatureActivationResultType dismResult;
            // A failed DISM call returns at once, so aspnet_regiis never runs after a failed
            // activation.
            try
            {
                dismResult = await dismHandler.ActivateFeaturesAsync(necessaryIisWindowsFeatures);
            }
            catch (Exception ex)
            {
                logger.Error("activation of IIS Windows features has failed", ex);
                return DismFeatureActivationResultType.Failed;
            }

            // register .NET needs to be done separately for Windows 7 and Windows 8
            WindowsVersionType windowsVersionType = WindowsSystemInformation.GetCurrent().WindowsVersionType;
            // Only Windows 7 and 8 take this extra step; their feature list holds the ASP.NET
            // names without the 45 suffix.
            if (windowsVersionType == WindowsVersionType.Windows7
                || windowsVersionType == WindowsVersionType.Windows8)
            {
                // The path is fixed to the 64-bit .NET Framework 4 folder under the Windows
                // directory; "/i" installs the ASP.NET registration.
                var aspnetRegiis = new FileInfo(
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\Microsoft.NET\\Framework64\\v4.0.30319\\aspnet_regiis");
                var arguments = "/i /norestart";

                logger.Debug("execute aspnet_regiis " + aspnetRegiis.FullName + " " + arguments);
                // Starts with a visible console via shell execute and is awaited through the
                // ProcessUtils extension, so ExitCode can be read after the process ends.
                Process aspnetRegiisProcess = ProcessUtils.StartProcessWithCliWindow(aspnetRegiis, arguments);
                await aspnetRegiisProcess.WaitForExitAsync();

                int exitCode = aspnetRegiisProcess.ExitCode;
                logger.Debug(string.Format("exit code of aspnet_regiis: {0}", exitCode));
                // A non-zero exit code replaces whatever DISM returned; zero passes the DISM
                // result through unchanged.
                if (exitCode != 0)
                {
                    return DismFeatureActivationResultType.Failed;
                }
            }

            return dismResult;
        }

        /// <summary>
        /// Windows 7 and 8 share one list, 8.1 and 10 share another, and Server 2012 and 2012 R2
        /// share a third. Any other WindowsVersionType value falls to the default branch, whose
        /// list is identical to the Server 2012 one.
        /// </summary>
        private static string[] GetNecessaryIisWindowsFeaturesForCurrentOs()
        {
            WindowsSystemInformation windowsSystemInformation = WindowsSystemInformation.GetCurrent();
            logger.Debug("detected Windows OS: " + windowsSystemInformation.WindowsVersionType.GetNameOfValue());

            switch (windowsSystemInformation.WindowsVersionType)
            {
                case WindowsVersionType.Windows7:
                case WindowsVersionType.Windows8:
                    return new[]
                    {
                        "IIS-WebServerRole",
                        "IIS-WebServer",
                        "IIS-ApplicationDevelopment",
                        "IIS-ASP",
                        "IIS-ASPNET",
                        "IIS-ISAPIExtensions",
                        "IIS-ISAPIFilter",
                        "IIS-ManagementConsole",
                        "IIS-NetFxExtensibility"
                    };
                // Compared with the Windows 7/8 list, this one uses the 45 variants of the ASP.NET
                // and extensibility features and adds IIS-WebSockets.
                case WindowsVersionType.Windows8_1:
                case WindowsVersionType.Windows10:
                    return new[]
                    {
                        "IIS-WebServerRole",
                        "IIS-WebServer",
                        "IIS-ApplicationDevelopment",
                        "IIS-ASP",
                        "IIS-ASPNET45",
                        "IIS-ISAPIExtensions",
                        "IIS-ISAPIFilter",
                        "IIS-ManagementConsole",
                        "IIS-NetFxExtensibility45",
                        "IIS-WebSockets",
                    };
                // This is the 8.1/10 list plus NetFx4Extended-ASPNET45.
                case WindowsVersionType.Server2012:
                case WindowsVersionType.Server2012r2:
                    return new[]
                    {
                        "IIS-WebServerRole",
                        "IIS-WebServer",
                        "IIS-ApplicationDevelopment",
                        "IIS-ASP",
                        "IIS-ASPNET45",
                        "IIS-ISAPIExtensions",
                        "IIS-ISAPIFilter",
                        "IIS-ManagementConsole",
                        "IIS-NetFxExtensibility45",
                        "NetFx4Extended-ASPNET45",
                        "IIS-WebSockets"
                    };
                default:
                    return new[]
                    {
                        "IIS-WebServerRole",
                        "IIS-WebServer",
                        "IIS-ApplicationDevelopment",
                        "IIS-ASP",
                        "IIS-ASPNET45",
                        "IIS-ISAPIExtensions",
                        "IIS-ISAPIFilter",
                        "IIS-ManagementConsole",
                        "IIS-NetFxExtensibility45",
                        "NetFx4Extended-ASPNET45",
                        "IIS-WebSockets"
                    };
            }
        }
        #endregion
    }
}
