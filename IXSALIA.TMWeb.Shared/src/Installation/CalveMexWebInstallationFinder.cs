/*
 * Locates the installation directory through the registry. It reads the "Path" value under both
 * the plain key and the Wow6432Node key, which is labelled 64 bit here. Each string found becomes
 * a DirectoryInfo. The first of these that exists on disk is chosen, checking the Wow6432Node key
 * first. FindInstallation logs the outcome and returns null when no usable directory is found, so
 * callers must handle null before passing the result on, for example to the single-path
 * installation constructor, which rejects null.
 */
using IXSALIA.Library.Utils.Logging;
using Microsoft.Win32;
using System.IO;

namespace IXSALIA.TMWeb.Shared.Installation
{
    public static class CalveMexWebInstallationFinder
    {
        private const string registryKey32Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE\Calvemex\Calvemex WEB";
        private const string registryKey64Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Calvemex\Calvemex WEB";
        private const string valueName = "Path";
        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(CalveMexWebInstallationFinder));

        public static DirectoryInfo FindInstallation()
        {
            var (installationPath32Bit, installationPath64Bit) = ReadInstallationPathsFromRegistry();
            var preferredInstallationPath = GetPreferredInstallationPath(installationPath32Bit, installationPath64Bit);
            if (preferredInstallationPath != null)
            {
                logger.Info("found installation: " + preferredInstallationPath.FullName);
            }
            else
            {
                logger.Info("could not find installation");
            }
            return preferredInstallationPath;
        }

        private static (DirectoryInfo installationPath32Bit, DirectoryInfo installationPath64Bit) ReadInstallationPathsFromRegistry()
        {
            // GetValue returns the given default of null when the key or the value is absent. A
            // non-string value would fail the cast with an InvalidCastException.
            string installationPath32BitString = (string) Registry.GetValue(registryKey32Bit, valueName, null);
            string installationPath64BitString = (string) Registry.GetValue(registryKey64Bit, valueName, null);

            logger.Debug("read installation path (32 bit key): " + installationPath32BitString);
            logger.Debug("read installation path (64 bit key): " + installationPath64BitString);

            return (
                installationPath32BitString != null ? new DirectoryInfo(installationPath32BitString) : null,
                installationPath64BitString != null ? new DirectoryInfo(installationPath64BitString) : null
            );
        }

        /// <summary>
        /// A path that is present in the registry but whose directory is missing only logs a
        /// warning and falls through. For example, if the Wow6432Node path is missing and the other
        /// one exists, the other one is returned.
        /// </summary>
        private static DirectoryInfo GetPreferredInstallationPath(DirectoryInfo installationPath32Bit, DirectoryInfo installationPath64Bit)
        {
            if (installationPath64Bit != null)
            {
                if (installationPath64Bit.Exists)
                {
                    return installationPath64Bit;
                }
                else
                {
                    logger.Warn("installation path (64 bit) is defined in registry, but directory is not existing");
                }
            }

            if (installationPath32Bit != null)
            {   
                if (installationPath32Bit.Exists)
                {
                    return installationPath32Bit;
                }
                else
                {
                    logger.Warn("installation path (32 bit) is defined in registry, but directory is not existing");
                }
            }

            // Reached when neither registry value was set or neither directory exists.
            return null;
        }
    }
}
