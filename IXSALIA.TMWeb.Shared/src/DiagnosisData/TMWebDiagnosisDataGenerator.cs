/*
 * Collects diagnosis material for a backend and its TCM tool and can pack it into one zip archive.
 * GenerateDiagnosisDataAsync gathers independent parts: log files found through log4net
 * configurations and a date frame, backend .config files with secret values masked, an optional
 * SQL Server backup and optional WMI system information. A part that fails is logged and left
 * empty, and the other parts still run. StoreDiagnosisDataInZipFile then writes the parts into
 * fixed archive folders and deletes the temporary backup file afterwards, and
 * GenerateDiagnosisDataZipFileAsync runs both steps in that order. Each log configuration is read
 * through its own named log4net repository, which is reset after every read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;
using IXSALIA.TMWeb.Shared.Log;
using IXSALIA.Utils.SqlServer;
using Ionic.Zip;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace IXSALIA.TMWeb.Shared.DiagnosisData
{
    /// <summary>
    /// DTM: CalveMex WEB
    /// Generator for related diagnosis data of DTM: Calvemex WEB.
    /// </summary>
    public class TMWebDiagnosisDataGenerator : ITMWebDiagnosisDataGenerator
    {
        #region fields

        // static readonly fields

        private static readonly ILogger logger = LoggingFactory.CreateLogger<TMWebDiagnosisDataGenerator>();

        /// <summary>
        /// Each log configuration is loaded into its own named log4net repository, apart from the
        /// repository this class logs through, so reading a configuration does not reconfigure this
        /// process's own logging; the three names keep the backend, request and TCM configurations
        /// apart.
        /// </summary>
        private const string dummyLog4NetRepositoryNameForBackendApplicationLogConfiguration = "DiagnosisDataGeneration_Backend";
        private const string dummyLog4NetRepositoryNameForRequestLogConfiguration = "DiagnosisDataGeneration_Request";
        private const string dummyLog4NetRepositoryNameForTcmLogConfiguration = "DiagnosisDataGeneration_TCM";

        /// <summary>
        /// Added to the archive name of every config file whose content was rewritten. Files whose
        /// names already start with it are skipped when the backend folder is scanned, and that
        /// match is case-sensitive.
        /// </summary>
        private const string obfuscateFileNamePrefix = "obfuscated.";
        private const string configFileNameExtension = ".config";
        /// <summary>
        /// Placeholder written in place of masked values in XML settings, connection strings and
        /// worker-service lines.
        /// </summary>
        private const string replacedValueForObfuscatedConfigValue = "[obfuscated]";

        /// <summary>
        /// Used only as the connect timeout for backup attempts, and it overrides any Connect
        /// Timeout given in the supplied connection string.
        /// </summary>
        private const int timeoutInSeconds = 15;

        #endregion

        #region constructor and destructor

        public TMWebDiagnosisDataGenerator()
        {
        }

        #endregion

        #region methods

        // public

        public async Task GenerateDiagnosisDataZipFileAsync(DiagnosisDataZipFileGenerationSettingsDto settings, CancellationToken cancellationToken)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Data is gathered first and then written. The zip step deletes the backup file, so
            // the returned sample file is gone afterwards unless that delete failed and was
            // logged.
            var diagnosisData = await GenerateDiagnosisDataAsync(settings, cancellationToken);
            StoreDiagnosisDataInZipFile(settings, diagnosisData, cancellationToken);
        }

        /// <summary>
        /// A failing part does not stop the others: each part runs in its own try, logs its error
        /// and leaves its slot empty (null log files, system info or sample, and an empty config
        /// list). Only a null settings object throws.
        /// </summary>
        public async Task<DiagnosisDataDto> GenerateDiagnosisDataAsync(DiagnosisDataGenerationSettingsDto settings, CancellationToken cancellationToken)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            logger.Info("start diagnosis data generation");

            // Stays null if GenerateLogFiles throws, and it then replaces the DTO's default
            // non-null LogFiles instance in the result.
            DiagnosisDataLogFilesDto logFiles = null;
            try
            {
                logFiles = GenerateLogFiles(settings);
            }
            catch(Exception ex)
            {
                logger.Error("cannot get log files", ex);
            }

            // Starts empty rather than null, so the result holds an empty sequence when the
            // backend folder cannot be scanned, for example when BackendPath is null.
            var obfuscatedConfigFiles = Enumerable.Empty<ConfigurationFileDto>();
            try
            {
                obfuscatedConfigFiles = GetObfuscatedConfigFiles(settings.BackendPath);
            }
            catch(Exception ex)
            {
                // The null-conditional keeps the message buildable when BackendPath is null, which
                // is itself one cause of this failure.
                logger.Error("cannot get obfuscated config files (backend path: " + settings.BackendPath?.FullName + ")", ex);
            }

            FileInfo databaseSampleFile = null;
            // A null connection string is rejected inside GenerateDatabaseSampleFileAsync with
            // ArgumentNullException, and that exception lands in the catch below.
            if(settings.IsAddingDatabaseSample)
            {
                try
                {
                    // Returns null without throwing when the data source is not local or every
                    // connection attempt fails, so a null sample does not always mean an error was
                    // logged here.
                    databaseSampleFile = await GenerateDatabaseSampleFileAsync(settings.SqlConnectionStringForBackendDatabase, cancellationToken);
                }
                catch(Exception ex)
                {
                    // The connection string is masked before logging. The null check is needed
                    // because the masking splits its input, and a null string is logged as empty
                    // text.
                    logger.Error("cannot generate database sample (connection string: " +
                                 (settings.SqlConnectionStringForBackendDatabase == null ? null : ObfuscateConnectionString(settings.SqlConnectionStringForBackendDatabase)) + ")", ex);
                }
            }

            SystemInfoDto systemInfo = null;
            if(settings.IsAddingSystemInformation)
            {
                try
                {
                    // WMI query errors are absorbed inside GetSystemInfo, so this catch covers any
                    // other failure, such as one while listing SQL Server instances.
                    systemInfo = GetSystemInfo();
                }
                catch(Exception ex)
                {
                    logger.Error("cannot get system information", ex);
                }
            }

            logger.Info("finished diagnosis data generation");

            // store file paths as result
            var diagnosisData = new DiagnosisDataDto
            {
                LogFiles = logFiles,
                SystemInfo = systemInfo,
                BackendConfigFiles = obfuscatedConfigFiles,
                DatabaseSampleFile = databaseSampleFile
            };

            return diagnosisData;
        }

        /// <summary>
        /// Collects log files for up to three sources, and each source fails on its own. Backend
        /// logs are always attempted, HTTP response logs only when IsAddingHttpResponseLogs is set,
        /// and TCM logs only when CalvemexWebInstallationPath is given and holds a Log4Net.config.
        /// </summary>
        private DiagnosisDataLogFilesDto GenerateLogFiles(DiagnosisDataGenerationSettingsDto settings)
        {
            var backendLogFiles = Enumerable.Empty<FileInfo>();
            try
            {
                // A null BackendPath makes the BackendLogConfigurationFile property throw while
                // the path is built; that exception is caught here too, which leaves the backend
                // list empty.
                backendLogFiles = GetLogFilesFromLogConfigurationFile(settings.BackendLogConfigurationFile, dummyLog4NetRepositoryNameForBackendApplicationLogConfiguration, settings.DateFilter);
            }
            catch(Exception ex)
            {
                logger.Error("cannot get backend log files", ex);
            }

            var backendHttpResponseLogFiles = Enumerable.Empty<FileInfo>();
            if(settings.IsAddingHttpResponseLogs)
            {
                try
                {
                    backendHttpResponseLogFiles = GetLogFilesFromLogConfigurationFile(settings.HttpResponseLogConfigurationFile, dummyLog4NetRepositoryNameForRequestLogConfiguration, settings.DateFilter);
                }
                catch(Exception ex)
                {
                    logger.Error("cannot get response log files", ex);
                }
            }

            var calvemexConfigurationToolLogFiles = Enumerable.Empty<FileInfo>();
            if(settings.CalvemexWebInstallationPath != null)
            {
                var clientLogConfigurationFile = new FileInfo(Path.Combine(settings.CalvemexWebInstallationPath.FullName, "Log4Net.config"));
                // A missing client configuration is logged and skipped here. The backend and
                // response files are not pre-checked; for them, CheckLogConfigurationFile throws
                // and the surrounding catch handles it.
                if(clientLogConfigurationFile.Exists)
                {
                    try
                    {
                        calvemexConfigurationToolLogFiles = GetLogFilesFromLogConfigurationFile(clientLogConfigurationFile, dummyLog4NetRepositoryNameForTcmLogConfiguration, settings.DateFilter);
                    }
                    catch(Exception ex)
                    {
                        logger.Error("cannot get tcm log files (tcm log configuration file: " + clientLogConfigurationFile.FullName + ")", ex);
                    }
                }
                else
                {
                    logger.Error("cannot read log configuration file of tcm (expected file path: " + clientLogConfigurationFile.FullName + ")");
                }
            }

            var logFiles = new DiagnosisDataLogFilesDto
            {
                BackendLogFiles = backendLogFiles,
                HttpResponseLogFiles = backendHttpResponseLogFiles,
                CalvemexConfigurationToolLogFiles = calvemexConfigurationToolLogFiles
            };

            return logFiles;
        }

        /// <summary>
        /// Writes every present part into a new archive at ZipFilePath, and FileMode.Create
        /// overwrites an existing file. Null or empty parts are left out, so the archive may hold
        /// only some folders. The temporary backup file is deleted in finally whether or not saving
        /// succeeded.
        /// </summary>
        public void StoreDiagnosisDataInZipFile(DiagnosisDataZipFileGenerationSettingsDto settings, DiagnosisDataDto diagnosisData, CancellationToken cancellationToken)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (diagnosisData == null)
            {
                throw new ArgumentNullException(nameof(diagnosisData));
            }

            // Declared outside the using blocks because DotNetZip reads an added stream only when
            // Save runs. The stream must stay open until then, and it is closed in finally.
            FileStream databaseSampleStream = null;
            try
            {
                using (var fileStream = new FileStream(settings.ZipFilePath.FullName, FileMode.Create))
                {
                    using (var zipFile = new ZipFile())
                    {
                        if (diagnosisData.SystemInfo != null)
                        {
                            zipFile.AddEntry("SystemInfo.txt", Encoding.UTF8.GetBytes(diagnosisData.SystemInfo.ToString()));
                        }
                        // The check with ?.Any() == true skips both null and empty lists. With
                        // preserveDirHierarchy false, the archive folder holds only the file names
                        // and not their source directories.
                        if (diagnosisData.LogFiles.BackendLogFiles?.Any() == true)
                        {
                            IEnumerable<string> backendLogFilePaths =
                                diagnosisData.LogFiles.BackendLogFiles.Select(file => file.FullName).ToList();

                            zipFile.AddFiles(backendLogFilePaths, false, @"log\Backend");
                        }
                        if (diagnosisData.LogFiles.HttpResponseLogFiles?.Any() == true)
                        {
                            IEnumerable<string> backendLogFilePaths = diagnosisData.LogFiles.HttpResponseLogFiles
                                .Select(file => file.FullName).ToList();

                            zipFile.AddFiles(backendLogFilePaths, false, @"log\Backend\HTTP-Response");
                        }
                        if (diagnosisData.LogFiles.CalvemexConfigurationToolLogFiles?.Any() == true)
                        {
                            IEnumerable<string> tcmLogFilePaths = diagnosisData.LogFiles.CalvemexConfigurationToolLogFiles
                                .Select(file => file.FullName).ToList();

                            zipFile.AddFiles(tcmLogFilePaths, false, @"log\TCM");
                        }
                        if (diagnosisData.BackendConfigFiles?.Any() == true)
                        {
                            // Config files are added from the bytes prepared earlier, under the
                            // name chosen then: prefixed for rewritten files and unchanged for
                            // copied ones. The files on disk are not read again here.
                            foreach (var obfuscatedBackendConfigFile in diagnosisData.BackendConfigFiles)
                            {
                                zipFile.AddEntry(@"config\Backend\" + obfuscatedBackendConfigFile.ObfuscatedConfigFileName,
                                    obfuscatedBackendConfigFile.BinaryObfuscatedContent);
                            }
                        }
                        if (diagnosisData.DatabaseSampleFile != null)
                        {
                            // The backup has a GUID file name without an extension, and in the
                            // archive it is stored as Database.bak.
                            databaseSampleStream = File.OpenRead(diagnosisData.DatabaseSampleFile.FullName);
                            zipFile.AddEntry("Database.bak", databaseSampleStream);
                        }

                        // Save writes every entry at this point, including reading the backup
                        // stream, while the target file stream is still open.
                        zipFile.Save(fileStream);
                    }
                }
            }
            finally
            {
                // Closed before the delete below, because an open read handle would keep the file
                // from being deleted on Windows.
                databaseSampleStream?.Dispose();

                // This also runs when the archive could not be written, so a failed zip does not
                // leave the backup behind. A failed delete is only logged and not rethrown.
                if(diagnosisData.DatabaseSampleFile != null)
                {
                    try
                    {
                        // make sure to delete database backup file after zip is generated
                        diagnosisData.DatabaseSampleFile.Delete();
                    }
                    catch(Exception ex)
                    {
                        logger.Error("cannot delete database sample file (full name: " + diagnosisData.DatabaseSampleFile.FullName + ")", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a flat list of text lines. Each WMI class query gets a '&gt;&gt;&gt;' header
        /// line, then one 'Name,Value' line for each non-null property of every returned object,
        /// and a framed list of local SQL Server instances comes last. A ManagementException drops
        /// only its own query's lines, while other exceptions leave the method.
        /// </summary>
        private SystemInfoDto GetSystemInfo()
        {
            // Get some information from WMI.
            // ====================================================================
            // 'Win32_OperatingSystem' returns 'OperatingSystem'
            // 'WIN32_ComputerSystem' returns 'ComputerSystem'
            // 'WIN32_NetworkAdapterConfiguration' returns 'NetworkAdapterConfiguration'
            // 'Win32_Service' returns 'Service'
            // For querying get all information -> 'SELECT * FROM ...'
            string[] queries =
            {
                "Win32_OperatingSystem",
                "Win32_ComputerSystem",
                "Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE",
                "Win32_Service WHERE Started = TRUE"
            };

            var informationElements = new List<string>();
            foreach (var query in queries)
            {
                informationElements.Add(">>>" + query);
                try
                {
                    // The WHERE clauses in the entries limit the output to IP-enabled adapters and
                    // started services.
                    using (var managementObjectSearcher = new System.Management.ManagementObjectSearcher("SELECT * FROM " + query))
                    {
                        var collectionObject = managementObjectSearcher.Get();
                        foreach (System.Management.ManagementObject managementObject in collectionObject)
                        {
                            foreach (var properties in managementObject.Properties)
                            {
                                // only add to result when property contains anything
                                if (properties.Value != null)
                                {
                                    // String arrays, such as an adapter's IP addresses, become one
                                    // line per element. Every other value, including arrays of
                                    // other types, is written in its string form.
                                    if (properties.IsArray && properties.Type == System.Management.CimType.String)
                                    {
                                        foreach (string element in (string[])properties.Value)
                                        {
                                            informationElements.Add(properties.Name + "," + element);
                                        }
                                    }
                                    else
                                    {
                                        informationElements.Add(properties.Name + "," + properties.Value);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Management.ManagementException me)
                {
                    logger.Error("querying for WMI data failed (query = " + query + ")", me);
                }
            }

            // add available SQL-Server
            var localSqlServers = GetAvailableSqlServerInstances();
            informationElements.AddRange(localSqlServers);


            var result = new SystemInfoDto
            {
                InformationStrings = informationElements
            };

            return result;

        }

        private IEnumerable<string> GetAvailableSqlServerInstances()
        {
            var localServers = SqlServerInformation.GetLocalServers();
            // Always returns three lines: the instance names joined by ', ' between two separator
            // lines. With no instances, the middle line ends right after the colon.
            return new[]
            {
                "****************************************",
                "Available SQL-Server: " + string.Join(", ", localServers),
                "****************************************"
            };
        }


        /// <summary>
        /// Loads one log4net configuration into a side repository, reads the file appenders it
        /// defines and returns the dated log files in their folders. It throws when the file is
        /// missing, and the repository is reset in every case.
        /// </summary>
        private IEnumerable<FileInfo> GetLogFilesFromLogConfigurationFile(FileInfo logConfigurationFile,
            string dummyLog4NetRepoName, IDateFrame dateFilter)
        {
            if(logConfigurationFile == null)
            {
                throw new ArgumentNullException(nameof(logConfigurationFile));
            }
            if(dummyLog4NetRepoName == null)
            {
                throw new ArgumentNullException(nameof(dummyLog4NetRepoName));
            }

            // A missing file throws here, before any log4net repository is created or touched.
            CheckLogConfigurationFile(logConfigurationFile);

            var result = new List<FileInfo>();
            try
            {
                // create dummy repository
                ILoggerRepository dummyRepository;
                // log4net refuses to create a repository whose name is already registered, and the
                // reset below does not unregister it. A repeated call with the same name must
                // therefore fetch the existing repository.
                if (IsLog4NetRepositoryExisting(dummyLog4NetRepoName))
                {
                    dummyRepository = LogManager.GetRepository(dummyLog4NetRepoName);
                }
                else
                {
                    dummyRepository = LogManager.CreateRepository(dummyLog4NetRepoName);
                }
                // Only the side repository is configured, so the appenders defined in the file are
                // created there and not in the repository behind this class's logger.
                XmlConfigurator.Configure(dummyRepository, logConfigurationFile);

                // get file appender settings
                var backendFileAppenderSettings = Log4NetUtils.GetFileAppenderSettingsOfLog4NetRepository(dummyLog4NetRepoName);

                // log4net resolves a relative log file path against this process's folder; the backend resolves it
                // against its own folder, the one that holds the configuration file
                var processFolder = log4net.Util.SystemInfo.ConvertToFullPath(".") + Path.DirectorySeparatorChar;

                // get log file paths by file appender settings
                foreach(var fileAppenderSettings in backendFileAppenderSettings)
                {
                    // A trailing separator makes the prefix test match whole folder names.
                    // Example: with process folder C:\svc\ and the configuration in D:\backend,
                    // C:\svc\logs\ becomes D:\backend\logs\, while C:\svc2\logs\ is left alone.
                    var logFileDirectory = fileAppenderSettings.LogFileDirectory.FullName + Path.DirectorySeparatorChar;
                    if(logFileDirectory.StartsWith(processFolder))
                    {
                        fileAppenderSettings.LogFileDirectory = new DirectoryInfo(Path.Combine(logConfigurationFile.DirectoryName, logFileDirectory.Substring(processFolder.Length)));
                    }
                    var logFiles = GetLogFiles(fileAppenderSettings, dateFilter);
                    result.AddRange(logFiles);
                }
            }
            finally
            {
                // Clears the side repository's configuration and closes its appenders, so the next
                // read with this name starts empty and no appender from the read file keeps
                // running.
                LogManager.ResetConfiguration(dummyLog4NetRepoName);
            }

            return result;
        }

        /// <summary>
        /// Repository names are compared exactly and case-sensitively across all registered log4net
        /// repositories.
        /// </summary>
        private bool IsLog4NetRepositoryExisting(string repositoryName)
        {
            if (repositoryName == null)
            {
                throw new ArgumentNullException(nameof(repositoryName));
            }

            return LogManager.GetAllRepositories().Any(repository => repository.Name == repositoryName);
        }

        private  void CheckLogConfigurationFile(FileInfo logConfigurationFile)
        {
            if (logConfigurationFile == null)
            {
                throw new ArgumentNullException(nameof(logConfigurationFile));
            }

            if (!logConfigurationFile.Exists)
            {
                throw new InvalidOperationException("the log configuration file is not existing: " +
                                                    logConfigurationFile.FullName);
            }
        }


        /// <summary>
        /// Keeps a file when its extension contains the configured log extension (ignoring case)
        /// and its name ends in a date that matches DatePattern exactly. With a date filter, dates
        /// outside FirstDate to LastDate are dropped, and both ends are inclusive; without a
        /// filter, every dated file is kept.
        /// </summary>
        private IEnumerable<FileInfo> GetLogFiles(FileAppenderSettingsDto fileAppenderSettings, IDateFrame dateFilter = null)
        {
            if (fileAppenderSettings == null)
            {
                throw new ArgumentNullException(nameof(fileAppenderSettings));
            }

            bool useDateFilter = dateFilter != null;

            var logFiles = new List<FileInfo>();
            // Only the top level of the folder is listed, and a missing folder throws. That ends
            // the read for the whole configuration, and the caller then records an empty list for
            // that source.
            var allFiles = fileAppenderSettings.LogFileDirectory.GetFiles();
            foreach(var file in allFiles)
            {
                var fileName = file.Name;
                if(file.Extension.ToLower().Contains(fileAppenderSettings.LogFileExtension.ToLower()))
                {
                    // The extension text is stripped, and the last DatePattern.Length characters
                    // are parsed. With an 8-character pattern and a 20-character stem, characters
                    // 12 to 19 are parsed as the date.
                    var fileNameWithoutFileExtension = fileName.Replace(fileAppenderSettings.LogFileExtension, string.Empty);

                    // Names shorter than the date pattern are skipped like names without a
                    // parsable date.
                    if (fileNameWithoutFileExtension.Length < fileAppenderSettings.DatePattern.Length ||
                        !DateTime.TryParseExact(
                        fileNameWithoutFileExtension.Substring(fileNameWithoutFileExtension.Length -
                                                               fileAppenderSettings.DatePattern.Length),
                        fileAppenderSettings.DatePattern, null, System.Globalization.DateTimeStyles.None,
                        out DateTime fileDate))
                    {
                        // A file without a parsable date is left out even when no date filter is
                        // given.
                        logger.Warn("cannot parse date of log file: " + file.FullName);
                        continue;
                    }

                    if (useDateFilter &&
                        !(fileDate <= dateFilter.LastDate.DateTime && fileDate >= dateFilter.FirstDate.DateTime))
                    {
                        continue;
                    }

                    logFiles.Add(file);
                }
            }

            return logFiles;
        }

        /// <summary>
        /// Scans only the top level of the backend folder for *.config files and returns each
        /// file's archive name and bytes. Four known names are rewritten with secret values masked
        /// and get the prefix, while all other files are copied unchanged under their own name. Any
        /// read or XML error aborts the whole scan, and the caller then records no config files.
        /// </summary>
        private IEnumerable<ConfigurationFileDto> GetObfuscatedConfigFiles(DirectoryInfo backendPath)
        {
            if (backendPath == null)
            {
                throw new ArgumentNullException(nameof(backendPath));
            }

            var obfuscatedConfigFiles = new List<ConfigurationFileDto>();

            const string searchPattern = "*" + configFileNameExtension;
            var configFiles = backendPath.GetFiles(searchPattern);
            foreach(var configFile in configFiles)
            {
                // A name that already starts with the prefix is skipped (case-sensitive), so a
                // leftover prefixed file is not packed a second time.
                if(!configFile.Name.StartsWith(obfuscateFileNamePrefix))
                {
                    string obfuscatedConfigFileName;
                    byte[] obfuscatedConfigFileContent;

                    // Names are compared in lower case, so Web.config and WEB.CONFIG both take the
                    // web.config branch.
                    switch(configFile.Name.ToLower())
                    {
                        case "web.config":
                            (obfuscatedConfigFileName, obfuscatedConfigFileContent) = GenerateObfuscatedWebConfigFile(configFile);
                            break;
                        case "connectionstrings.config":
                            (obfuscatedConfigFileName, obfuscatedConfigFileContent) = GenerateObfuscatedConnectionStringsConfigFile(configFile);
                            break;
                        case "user.config":
                            (obfuscatedConfigFileName, obfuscatedConfigFileContent) = GenerateObfuscatedUserConfigFile(configFile);
                            break;
                        case "chronosworkerservice.config":
                            (obfuscatedConfigFileName, obfuscatedConfigFileContent) = GenerateObfuscatedWorkerServiceConfigFile(configFile);
                            break;
                        default:
                            obfuscatedConfigFileName = configFile.Name;
                            // Files with no known secret layout are read fully into memory and
                            // packed unchanged.
                            obfuscatedConfigFileContent = File.ReadAllBytes(configFile.FullName);
                            break;
                    }
                    obfuscatedConfigFiles.Add(new ConfigurationFileDto
                    {
                        OriginalFile = configFile,
                        ObfuscatedConfigFileName = obfuscatedConfigFileName,
                        BinaryObfuscatedContent = obfuscatedConfigFileContent
                    });
                }
            }

            return obfuscatedConfigFiles;
        }

        /// <summary>
        /// Walks an element and all of its descendants. An element with exactly two attributes, key
        /// first and value second, gets its value replaced when the key contains one of the listed
        /// tokens. Example: an add element with key Smtp.Password and value x is masked, but not
        /// one with a third attribute or with value placed before key.
        /// </summary>
        private void ObfuscateNodeWithChildrenOfWebConfig(XElement node)
        {
            if(node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var attributes = node.Attributes().ToList();
            if(attributes.Count() == 2)
            {
                var keyAttribute = attributes.First();
                var valueAttribute = attributes.Last();

                if(keyAttribute.Name == "key" && valueAttribute.Name == "value")
                {
                    // process configuration of web.config
                    string value = keyAttribute.Value;
                    // The matched text is the key attribute, despite the variable name, and tokens
                    // are compared case-sensitively.
                    string[] tokensToObfuscate = { "Password", "ApiKey" };
                   
                    foreach(var tokenToObfuscate in tokensToObfuscate)
                    {
                        // if key of configuration contains one of these tokens -> mask value
                        if(value.Contains(tokenToObfuscate))
                        {
                            valueAttribute.SetValue(replacedValueForObfuscatedConfigValue);
                            // Only the key name is logged, never the replaced value.
                            logger.Info("obfuscated key " + value + " of Web.config / User.config");
                            break;
                        }
                    }
                }
            }
            // The recursion runs for every child element, masked or not, so nested settings at any
            // depth are reached.
            foreach(var subnode in node.Elements())
            {
                ObfuscateNodeWithChildrenOfWebConfig(subnode);
            }
        }

        /// <summary>
        /// Loads the whole XML document, masks key/value settings throughout it and returns the
        /// re-serialized bytes under the prefixed name. An XML parse error propagates to the folder
        /// scan.
        /// </summary>
        private (string obfuscatedConfigFileName, byte[] obfuscatedContent) GenerateObfuscatedWebConfigFile(FileInfo webConfigFile)
        {
            if(webConfigFile == null)
            {
                throw new ArgumentNullException(nameof(webConfigFile));
            }

            var webConfiguration = XDocument.Load(webConfigFile.FullName);

            // A document has a single root, so this loop visits just the root, and the recursion
            // covers the rest of the tree.
            var appSettings = webConfiguration.Elements();
            foreach(var appSetting in appSettings)
            {
                ObfuscateNodeWithChildrenOfWebConfig(appSetting);
            }

            // The bytes come from the re-serialized document, so whitespace and formatting can
            // differ from the source file.
            var webConfigurationMemoryStream = new MemoryStream();
            webConfiguration.Save(webConfigurationMemoryStream);

            return (obfuscateFileNamePrefix + webConfigFile.Name, webConfigurationMemoryStream.ToArray());
        }

        /// <summary>
        /// Rewrites the connectionString attribute of every child element under any
        /// connectionStrings element in the file, passing each value through the connection-string
        /// masking below. Other attributes such as name are kept.
        /// </summary>
        private (string obfuscatedConfigFileName, byte[] obfuscatedContent) GenerateObfuscatedConnectionStringsConfigFile(FileInfo connectionStringsConfigFile)
        {

            var connectionStringsConfiguration = XDocument.Load(connectionStringsConfigFile.FullName);

            var connectionStrings = connectionStringsConfiguration.Descendants("connectionStrings").Elements();
            foreach(var connectionString in connectionStrings)
            {
                foreach(var connectionStringAttribute in connectionString.Attributes())
                {
                    if(connectionStringAttribute.Name != "connectionString")
                    {
                        continue;
                    }

                    string obfuscatedConnectionString = ObfuscateConnectionString(connectionStringAttribute.Value);
                    connectionStringAttribute.SetValue(obfuscatedConnectionString);
                }
            }

            var connectionStringsConfigurationMemoryStream = new MemoryStream();
            connectionStringsConfiguration.Save(connectionStringsConfigurationMemoryStream);

            return (obfuscateFileNamePrefix + connectionStringsConfigFile.Name, connectionStringsConfigurationMemoryStream.ToArray());
        }

        /// <summary>
        /// Rebuilds the string from its semicolon-separated parts and replaces the value of
        /// Password or Pwd keys (trimmed, case ignored). Example: 'Server=.;Pwd=x;;Database=d'
        /// becomes 'Server=.;Pwd=' plus the placeholder plus ';Database=d;', and the empty part is
        /// dropped.
        /// </summary>
        private string ObfuscateConnectionString(string connectionString)
        {
            // divide connection string into key values
            var connectionStringKeyValues = connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            // create new connection string and fill with obfuscated content
            var obfuscatedConnectionString = new StringBuilder();
            foreach(var connectionStringKeyValue in connectionStringKeyValues)
            {
                // divide key and value
                var connectionStringKeyValuePair = connectionStringKeyValue.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // A part like 'a=b=c' splits into three pieces and a part like 'Flag=' into one,
                // so both are left out of the result.
                if (connectionStringKeyValuePair.Count() != 2)
                {
                    continue;
                }

                var keyValuePair = new KeyValuePair<string, string>(connectionStringKeyValuePair.First(), connectionStringKeyValuePair.Last());
                string value;
                if(string.Equals(keyValuePair.Key.Trim(), "Password", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(keyValuePair.Key.Trim(), "Pwd", StringComparison.OrdinalIgnoreCase))
                {
                    value = replacedValueForObfuscatedConfigValue;
                    logger.Info("obfuscated key " + keyValuePair.Key + " of connection string");
                }
                else
                { 
                    value = keyValuePair.Value;
                }
                // Every kept part ends with ';', so a non-empty result always ends in a semicolon.
                obfuscatedConnectionString.Append(string.Format("{0}{1}{2}{3}", keyValuePair.Key, '=', value, ';'));
            }

            return obfuscatedConnectionString.ToString();
        }

        /// <summary>
        /// Treated the same way as web.config: the whole document is walked, and key/value settings
        /// whose key contains a listed token are masked.
        /// </summary>
        private (string obfuscatedConfigFileName, byte[] obfuscatedContent) GenerateObfuscatedUserConfigFile(FileInfo userConfigFile)
        {
            if(userConfigFile == null)
            {
                throw new ArgumentNullException(nameof(userConfigFile));
            }

            var userConfiguration = XDocument.Load(userConfigFile.FullName);

            var appSettings = userConfiguration.Elements();
            foreach(var appSetting in appSettings)
            {
                ObfuscateNodeWithChildrenOfWebConfig(appSetting);
            }

            var userConfigurationMemoryStream = new MemoryStream();
            userConfiguration.Save(userConfigurationMemoryStream);

            return (obfuscateFileNamePrefix + userConfigFile.Name, userConfigurationMemoryStream.ToArray());
        }

        /// <summary>
        /// Works on raw lines instead of XML. Any line containing Password (case-sensitive) is
        /// replaced as a whole by one fixed add element holding the placeholder, so its indentation
        /// and other content are not kept. Lines are rejoined with Environment.NewLine and encoded
        /// as UTF-8 without a byte-order mark.
        /// </summary>
        private (string obfuscatedConfigFileName, byte[] obfuscatedContent) GenerateObfuscatedWorkerServiceConfigFile(FileInfo workerServiceConfigFile)
        {
            if (workerServiceConfigFile == null)
            {
                throw new ArgumentNullException(nameof(workerServiceConfigFile));
            }

            var configFileLines = File.ReadAllLines(workerServiceConfigFile.FullName);

            for (int i = 0; i < configFileLines.Length; i++)
            {
                if(configFileLines[i].Contains("Password"))
                {
                    configFileLines[i] = "  <add key=\"RabbitMq.Password\" value=\"" + replacedValueForObfuscatedConfigValue + "\"/>";
                    logger.Info("obfuscated password in chronosworkerservice.config");
                }
            }

            string obfuscatedContentOfWorkerServiceConfigFile = string.Join(Environment.NewLine, configFileLines);
            var obfuscatedContentBinary = Encoding.UTF8.GetBytes(obfuscatedContentOfWorkerServiceConfigFile);

            return (obfuscateFileNamePrefix + workerServiceConfigFile.Name, obfuscatedContentBinary);
        }

        /// <summary>
        /// Tries a SQL Server backup of the connection's database and returns the backup file. It
        /// returns null when the data source is not local or no attempt succeeds, and each
        /// attempt's failure, cancellation included, is logged at Info level before the next
        /// attempt.
        /// </summary>
        private async Task<FileInfo> GenerateDatabaseSampleFileAsync(string sqlConnectionStringForBackendDatabase, CancellationToken cancellationToken)
        {
            if(sqlConnectionStringForBackendDatabase == null)
            {
                throw new ArgumentNullException(nameof(sqlConnectionStringForBackendDatabase));
            }

            var connectionStringBuilder = new SqlConnectionStringBuilder(sqlConnectionStringForBackendDatabase)
            {
                // always enable integrated security because SQL Server service is running as system account
                IntegratedSecurity = true
            };

            // The server writes the backup to a path on its own machine, and this process then
            // reads that path from disk, so only a local instance gives a readable file. A data
            // source that cannot be checked counts as not local.
            if(!IsDataSourceBelongingToLocalSqlServer(connectionStringBuilder.DataSource))
            {
                // diagnosis data and SQL Server should be on the same machine
                logger.Warn("the data source of the connection string for the backend database is " +
                            "not referencing to a local SQL Server instance, " +
                            "skip generation of database sample for diagnosis data (connection string: " +
                            ObfuscateConnectionStringForLogging(sqlConnectionStringForBackendDatabase) + ")");
                return null;
            }

            // The supplied string is tried unchanged first; the second candidate is the same
            // string with Integrated Security forced on.
            var connectionStringBuilderCandidates = new[]
            {
                // first candidate is, allow backup of user database
                sqlConnectionStringForBackendDatabase,
                // second candidate can also generated backup of system master database
                // (caused by current user login permissions of the backend machine)
                connectionStringBuilder.ToString()
            };

            foreach (var candidate in connectionStringBuilderCandidates)
            {
                // Masked before the attempt so that both the success and the failure message can
                // show it.
                string obfuscatedConnectionString = ObfuscateConnectionString(candidate);
                try
                {
                    var databaseSampleFile =
                        await GenerateDatabaseSampleViaConnectionStringAsync(candidate, cancellationToken);
                    logger.Info("generated database sample for diagnosis data file via connection string " +
                                obfuscatedConnectionString);
                    // The first candidate that succeeds wins, and later candidates are not tried.
                    return databaseSampleFile;
                }
                catch (Exception ex)
                {
                    logger.Info(
                        "cannot generate database sample for diagnosis data with connection string " +
                        obfuscatedConnectionString, ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Opens a connection and backs up its current database (the Initial Catalog, or the
        /// login's default database when none is given) to a new GUID-named file in the shared
        /// backup folder. WITH FORMAT writes a fresh media header, so the file holds one standalone
        /// backup set.
        /// </summary>
        private async Task<FileInfo> GenerateDatabaseSampleViaConnectionStringAsync(string connectionString, CancellationToken cancellationToken)
        {
            // ensure time out of connection is not too long
            string updatedConnectionString = new SqlConnectionStringBuilder(connectionString)
                {ConnectTimeout = timeoutInSeconds}.ConnectionString;

            using(var sqlConnection = new SqlConnection(updatedConnectionString))
            {
                // open connection
                await sqlConnection.OpenAsync(cancellationToken);

                var databaseName = sqlConnection.Database;
                // A fresh GUID keeps repeated or concurrent runs from writing the same file, and
                // it is also used as the media and backup set name.
                var fileName = Guid.NewGuid().ToString();
                var pathForBackupFile = GetDirectoryPathForDatabaseBackupFile();
                var databaseSampleFile = new FileInfo(Path.Combine(pathForBackupFile, fileName));
                var query = new StringBuilder();
                // Closing brackets are doubled so the name stays one bracketed identifier, and
                // single quotes in the path are doubled for the string literal.
                query.Append("BACKUP DATABASE [" + databaseName.Replace("]", "]]") + "] ");
                query.Append("TO DISK = '" + databaseSampleFile.FullName.Replace("'", "''") + "' ");
                query.Append("WITH FORMAT, ");
                query.Append("MEDIANAME = '" + fileName + "', ");
                query.Append("NAME = '" + fileName + "';");

                // create new SQL command for backup
                var sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = query.ToString();
                // The token can cancel the running backup statement. A cancelled or failed backup
                // throws back to the candidate loop.
                await sqlCommand.ExecuteNonQueryAsync(cancellationToken);

                // The file exists once the BACKUP statement has completed;
                // StoreDiagnosisDataInZipFile deletes it after packing.
                return databaseSampleFile;
            }
        }

        /// <summary>
        /// Builds the string used in the warning message with the password cleared.
        /// SqlConnectionStringBuilder also normalizes keyword names and throws on a malformed
        /// string.
        /// </summary>
        private string ObfuscateConnectionStringForLogging(string connectionString)
        {
            if(connectionString == null)
            {
                throw new ArgumentNullException(nameof(connectionString));
            }


            var newConnectionString = new SqlConnectionStringBuilder(connectionString)
            {
                Password = string.Empty
            }.ConnectionString;
            return newConnectionString;
        }

        /// <summary>
        /// Any exception from the instance lookup is logged and treated as not local, so the backup
        /// is then skipped.
        /// </summary>
        private bool IsDataSourceBelongingToLocalSqlServer(string dataSource)
        {
            if(dataSource == null)
            {
                throw new ArgumentNullException(nameof(dataSource));
            }

            try
            {
                var sqlServerInstance = new SqlServerInstance(dataSource);
                return sqlServerInstance.IsLocalInstance;
            }
            catch(Exception ex)
            {
                logger.Error("cannot get value indicating whether data source represents a local SQL Server or not " +
                             "(data source: " + dataSource + ")", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns a fixed folder under the machine-wide common application data folder and creates
        /// it on first use; backup files are written there.
        /// </summary>
        private string GetDirectoryPathForDatabaseBackupFile()
        {
            var expectedDirectoryPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{Path.DirectorySeparatorChar}" +
                                        $"CalveMex{Path.DirectorySeparatorChar}" +
                                        $"Calvemex WEB";

            if(!Directory.Exists(expectedDirectoryPath))
            {
                Directory.CreateDirectory(expectedDirectoryPath);
            }

            return expectedDirectoryPath;
        }
        #endregion
    }
}
