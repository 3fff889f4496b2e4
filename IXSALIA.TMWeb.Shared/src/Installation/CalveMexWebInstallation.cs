/*
 * Models where an installation keeps its frontend and backend folders, and the configuration files
 * expected in each. One constructor derives both folders as "Frontend" and "Backend" subfolders of
 * a setup root. The other takes the two folders directly. Each file property builds a new FileInfo
 * on every read, so an existence check reflects the disk at that moment. IsValid combines the
 * missing-file lists of both sides: it is true only when config.json, User.config and
 * ConnectionStrings.config all exist.
 */
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXSALIA.TMWeb.Shared.Installation
{
    public class CalveMexWebInstallation
    {
        private const string setupInstallationFrontendFolder = "Frontend";

        private const string setupInstallationBackendFolder = "Backend";

        /// <summary>
        /// For a root of C:\Setup this yields C:\Setup\Frontend and C:\Setup\Backend, and the
        /// configuration tool path is the root itself. A null root throws before any path is built.
        /// </summary>
        public CalveMexWebInstallation(DirectoryInfo setupInstallationPath)
        {
            SetupInstallationPath = setupInstallationPath ?? throw new ArgumentNullException(nameof(setupInstallationPath));
            FrontendInstallationPath = new DirectoryInfo(Path.Combine(setupInstallationPath.FullName, setupInstallationFrontendFolder));
            BackendInstallationPath = new DirectoryInfo(Path.Combine(setupInstallationPath.FullName, setupInstallationBackendFolder));
            CalvemexConfigurationToolInstallationPath = setupInstallationPath;
        }

        /// <summary>
        /// With this constructor SetupInstallationPath and
        /// CalvemexConfigurationToolInstallationPath stay null.
        /// </summary>
        public CalveMexWebInstallation(DirectoryInfo frontendInstallationPath, DirectoryInfo backendInstallationPath)
        {
            CheckUtils.EnsureNotNull(frontendInstallationPath);

            CheckUtils.EnsureNotNull(backendInstallationPath);

            FrontendInstallationPath = frontendInstallationPath;

            BackendInstallationPath = backendInstallationPath;
        }

        public IEnumerable<FileInfo> ConfigurationFiles
        {
            // Materialised in the order frontend then backend, which gives config.json,
            // User.config, ConnectionStrings.config.
            get { return FrontendConfigurationFiles.Concat(BackendConfigurationFiles).ToList(); }
        }

        public DirectoryInfo SetupInstallationPath { get; private set; }

        public DirectoryInfo FrontendInstallationPath { get; private set; }

        public DirectoryInfo BackendInstallationPath { get; private set; }

        public DirectoryInfo CalvemexConfigurationToolInstallationPath { get; private set; }

        public IEnumerable<FileInfo> FrontendConfigurationFiles
        {
            // Only config.json counts as a required frontend file; ConfigJs and DeprecatedConfigJs
            // are not part of validation.
            get { return new[] { ConfigJson }; }
        }

        public IEnumerable<FileInfo> NonAvailableFrontendConfigurationFiles
        {
            // Exists is read on fresh FileInfo instances, so the list reflects the disk at the
            // moment of the call.
            get { return FrontendConfigurationFiles.Where(configurationFile => !configurationFile.Exists).ToList(); }
        }

        public FileInfo ConfigJson
        {
            // The name is appended with a literal backslash, so for C:\Setup\Frontend this gives
            // C:\Setup\Frontend\config.json.
            get { return new FileInfo(FrontendInstallationPath.FullName + "\\config.json"); }
        }

        public FileInfo ConfigJs
        {
            get { return new FileInfo(FrontendInstallationPath.FullName + "\\config.js"); }
        }

        public FileInfo DeprecatedConfigJs
        {
            get { return new FileInfo(FrontendInstallationPath.FullName + "\\deprecated.config.js"); }
        }

        public IEnumerable<FileInfo> BackendConfigurationFiles
        {
            // The Log4Net files are not listed here, so their absence does not affect IsValid.
            get { return new[] { UserConfig, ConnectionStringsConfig }; }
        }

        public IEnumerable<FileInfo> NonAvailableBackendConfigurationFiles
        {
            get { return BackendConfigurationFiles.Where(configurationFile => !configurationFile.Exists).ToList(); }
        }

        public FileInfo UserConfig
        {
            get { return new FileInfo(BackendInstallationPath.FullName + "\\User.config"); }
        }

        public FileInfo ConnectionStringsConfig
        {
            get { return new FileInfo(BackendInstallationPath.FullName + "\\ConnectionStrings.config"); }
        }

        public FileInfo Log4NetConfig
        {
            get { return new FileInfo(BackendInstallationPath.FullName + "\\Log4Net.config"); }
        }

        public FileInfo Log4NetRequestConfig
        {
            get { return new FileInfo(BackendInstallationPath.FullName + "\\Log4Net.Request.config"); }
        }

        public bool IsValid
        {
            get
            {
                // If only User.config is missing, frontendValid stays true, backendValid becomes
                // false, and IsValid returns false.
                var frontendValid = NonAvailableFrontendConfigurationFiles.Empty();

                var backendValid = NonAvailableBackendConfigurationFiles.Empty();

                return frontendValid && backendValid;
            }
        }

        public override string ToString()
        {
            return "frontend path = " + FrontendInstallationPath.FullName + ", backend path = " + BackendInstallationPath.FullName;
        }
    }
}
