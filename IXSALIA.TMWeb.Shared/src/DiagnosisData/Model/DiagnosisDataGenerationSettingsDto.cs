/*
 * Holds the inputs for one diagnosis run: a log date frame, the backend and installation folders,
 * the database connection string and flags for the optional parts.
 */
using System.IO;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model
{
    public class DiagnosisDataGenerationSettingsDto
    {
        public IDateFrame DateFilter { get; set; }

        public DirectoryInfo BackendPath { get; set; }

        public bool IsAddingDatabaseSample { get; set; }

        public bool IsAddingHttpResponseLogs { get; set; }

        public bool IsAddingSystemInformation { get; set; }

        /// <summary>
        /// This is computed on every access, and a null BackendPath makes it throw
        /// NullReferenceException.
        /// </summary>
        public FileInfo BackendLogConfigurationFile => new FileInfo(Path.Combine(BackendPath.FullName, "Log4Net.config"));

        public FileInfo HttpResponseLogConfigurationFile =>
            new FileInfo(Path.Combine(BackendPath.FullName, "Log4Net.Request.config"));

        public string SqlConnectionStringForBackendDatabase { get; set; }

        public DirectoryInfo CalvemexWebInstallationPath { get; set; }

        /// <summary>
        /// Returns the same directory object as CalvemexWebInstallationPath.
        /// </summary>
        public DirectoryInfo CalvemexConfigurationToolInstallationPath => CalvemexWebInstallationPath;
    }
}
