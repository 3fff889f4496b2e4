/*
 * Opens the IIS management console after two checks: the InetMgr.exe App Paths registry key must
 * have a default value, and one of two fixed executable paths must exist. Each outcome maps to a
 * StartIisManagerStatusType, and a failed launch is logged and reported as InternalError instead
 * of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using IXSALIA.Library.Utils.Logging;
using Microsoft.Win32;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager
{
    public static class IisManagerStarter
    {
        private const string firstPossibleIisManagerExecutablePath = "%windir%\\system32\\inetsrv\\InetMgr.exe";

        /// <summary>
        /// Tried only when the System32 InetMgr.exe is absent, because the candidates are checked
        /// in the order listed in GetIisManagerExecutable.
        /// </summary>
        private const string secondPossibleIisManagerExecutablePath = "%windir%\\SysWOW64\\inetsrv\\iis.msc";

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(IisManagerStarter));

        public static StartIisManagerStatusType StartIisManager()
        {
            if (!IsIisFeatureEnabled())
            {
                return StartIisManagerStatusType.MissingIisFeature;
            }

            FileInfo executable = GetIisManagerExecutable();
            if (executable == null)
            {
                return StartIisManagerStatusType.ExecutionFileNotAvailable;
            }

            logger.Debug("file path of executable for IIS manager: " + executable.FullName);

            try
            {
                // Only the launch is attempted here; the method does not wait for the manager to
                // exit.
                Process.Start(executable.FullName);
            }
            catch (Exception ex)
            {
                logger.Error("cannot start IIS manager", ex);
                return StartIisManagerStatusType.InternalError;
            }

            logger.Info("IIS manager was started successfully");
            return StartIisManagerStatusType.Success;
        }

        private static bool IsIisFeatureEnabled()
        {
            // Reads the key's default value through the empty value name. Registry.GetValue yields
            // null when the key or value is missing, and null is taken to mean the IIS feature is
            // not enabled.
            return (string)Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\InetMgr.exe",
                    string.Empty, null)
                != null;
        }

        private static FileInfo GetIisManagerExecutable()
        {
            foreach (var pathCandidate in new[]
                     {firstPossibleIisManagerExecutablePath, secondPossibleIisManagerExecutablePath})
            {
                // %windir% is expanded first, so FileInfo receives an absolute path.
                var candidateFile = new FileInfo(Environment.ExpandEnvironmentVariables(pathCandidate));
                if (candidateFile.Exists)
                {
                    return candidateFile;
                }
            }

            return null;
        }
    }
}
