/*
 * Runs the diagnosis data generator against files written into a per-test temporary folder. It
 * checks three things: config files with masked secrets, log files picked through a log4net
 * configuration and a date filter, and a database sample packed into a zip. Write and
 * WriteLog4NetConfig build the Backend and Install folders that the generator reads. The zip tests
 * read the archive back with Ionic.Zip and compare entry names and content. The installation
 * finder test sets its registry values in Mono's file-backed registry, which the static
 * constructor places before any registry use.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ionic.Zip;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.Shared.DiagnosisData;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;
using IXSALIA.TMWeb.Shared.Installation;
using Itenso.TimePeriod;
using log4net;
using log4net.Config;
using Microsoft.Win32;
using Xunit;

namespace Shared.Tests
{
	// One class, so its tests run one after another: they share the log4net repositories and Mono's registry store.
	public class DiagnosisDataTests : IDisposable
	{
		/// <summary>
		/// A new instance is built for each test, so each test gets its own folder, which Dispose
		/// deletes with all its content.
		/// </summary>
		private readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "shared-tests-" + Guid.NewGuid()));

		static DiagnosisDataTests()
		{
			// Mono keeps HKEY_LOCAL_MACHINE in files under this folder (read on first registry use).
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "shared-tests-registry")).FullName);
		}

		public void Dispose() => dir.Delete(true);

		/// <summary>
		/// Takes a path relative to the test folder, creates the missing parent folders and returns
		/// the full path.
		/// </summary>
		private string Write(string relativePath, string content)
		{
			var path = Path.Combine(dir.FullName, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, content);
			return path;
		}

		/// <summary>
		/// Writes a log4net config whose file appender rolls by date without a static name, so log
		/// files are named by the base name, the eight-digit day and .log. Returns that base path,
		/// relative to the test folder, so callers append the day and extension.
		/// </summary>
		private string WriteLog4NetConfig(string folder, string logName)
		{
			Write(Path.Combine(folder, "Log4Net.config"),
				"<log4net><appender name=\"file\" type=\"log4net.Appender.RollingFileAppender\">" +
				$"<file value=\"{Path.Combine(dir.FullName, folder, "logs", logName + ".log")}\" /><rollingStyle value=\"Date\" />" +
				"<datePattern value=\"yyyyMMdd\" /><staticLogFileName value=\"false\" /><preserveLogFileNameExtension value=\"true\" />" +
				"<layout type=\"log4net.Layout.SimpleLayout\" /></appender><root><appender-ref ref=\"file\" /></root></log4net>");
			return Path.Combine(folder, "logs", logName);
		}

		[Fact]
		public async Task GenerateDiagnosisData_MasksPasswordsAndApiKeysOfTheBackendConfigFiles()
		{
			// Four backend config files hold secrets in appSettings values and in connection
			// strings; Mail.Host is a non-secret setting that must stay unchanged.
			Write("Backend/Web.config", "<configuration><appSettings><add key=\"Plus7SyncApiKey\" value=\"k1\" />" +
				"<add key=\"Mail.Password\" value=\"p1\" /><add key=\"Mail.Host\" value=\"host1\" /></appSettings></configuration>");
			Write("Backend/User.config", "<appSettings><add key=\"Ldap.Password\" value=\"p2\" /></appSettings>");
			Write("Backend/ConnectionStrings.config", "<connectionStrings><add name=\"DefaultConnection\" " +
				"connectionString=\"Data Source=.;Initial Catalog=TM;User ID=sa;Password=p3\" /><add name=\"Other\" connectionString=\"Data Source=.; pwd=p5\" /></connectionStrings>");
			Write("Backend/ChronosWorkerService.config", "<appSettings>\n  <add key=\"RabbitMq.Password\" value=\"p4\"/>\n</appSettings>");
			// A config without secrets, expected back under its own name and with its content
			// unchanged.
			Write("Backend/Other.config", "<x value=\"plain\" />");
			// Its name already carries the prefix of the masked output names.
			Write("Backend/obfuscated.Web.config", "<x />");

			var data = await new TMWebDiagnosisDataGenerator().GenerateDiagnosisDataAsync(
				new DiagnosisDataGenerationSettingsDto { BackendPath = new DirectoryInfo(Path.Combine(dir.FullName, "Backend")) }, CancellationToken.None);

			// ToDictionary throws on a duplicate name, so the prefixed input must not appear as a
			// second masked Web.config.
			var files = data.BackendConfigFiles.ToDictionary(f => f.ObfuscatedConfigFileName, f => Encoding.UTF8.GetString(f.BinaryObfuscatedContent));
			// Six inputs give five entries, ordered ordinally so the comparison is fixed; only the
			// file without secrets keeps its name.
			Assert.Equal(new[] { "Other.config", "obfuscated.ChronosWorkerService.config", "obfuscated.ConnectionStrings.config", "obfuscated.User.config", "obfuscated.Web.config" },
				files.Keys.OrderBy(k => k, StringComparer.Ordinal));
			var all = string.Join("\n", files.Values);
			// No secret may appear quoted as a value or right after '=', which covers the
			// Password= and pwd= forms in connection strings.
			Assert.DoesNotContain(new[] { "k1", "p1", "p2", "p3", "p4", "p5" }, secret => all.Contains("\"" + secret + "\"") || all.Contains("=" + secret));
			Assert.Contains("value=\"host1\"", files["obfuscated.Web.config"]);
			// The password is replaced by the placeholder, and the rewritten connection string
			// ends with ';'.
			Assert.Contains("connectionString=\"Data Source=.;Initial Catalog=TM;User ID=sa;Password=[obfuscated];\"", files["obfuscated.ConnectionStrings.config"]);
			Assert.Equal("<x value=\"plain\" />", files["Other.config"]);
			// Without a Log4Net.config in the backend folder no backend log files are gathered.
			Assert.Empty(data.LogFiles.BackendLogFiles);
		}

		[Fact]
		public async Task GenerateDiagnosisDataZipFile_PacksTheLogFilesInsideTheDateFilter()
		{
			// Log configs go into both Backend and Install; the returned base paths get the day
			// suffixes below.
			var backendLog = WriteLog4NetConfig("Backend", "backend");
			var tcmLog = WriteLog4NetConfig("Install", "tcm");
			// "" is the current log file, without a date suffix.
			foreach (var day in new[] { "20231231", "20240101", "20240107", "20240108", "NoDate12", "" })
			{
				// Each file's content is its own suffix, so the entries tell apart which day was
				// packed.
				Write(backendLog + day + ".log", day);
			}
			// A dated file with a .txt extension, which must not be packed.
			Write(backendLog + "20240103.txt", "other extension");
			Write(tcmLog + "20240105.log", "tcm");
			var zip = new FileInfo(Path.Combine(dir.FullName, "diagnosis.zip"));

			// Settings as TestDataGenerationCore fills them; there is no Log4Net.Request.config for the HTTP response logs.
			await new TMWebDiagnosisDataGenerator().GenerateDiagnosisDataZipFileAsync(new DiagnosisDataZipFileGenerationSettingsDto
			{
				IsAddingHttpResponseLogs = true,
				IsAddingSystemInformation = true,
				DateFilter = new DateFrame(new Date(2024, 1, 1), new Date(2024, 1, 7)),
				BackendPath = new DirectoryInfo(Path.Combine(dir.FullName, "Backend")),
				ZipFilePath = zip,
				CalvemexWebInstallationPath = new DirectoryInfo(Path.Combine(dir.FullName, "Install"))
			}, CancellationToken.None);

			// The frame's first and last day and the install log within it are kept. The days
			// before and after, the undated, the non-date and the .txt file are dropped. Install
			// logs go under log/TCM, and only the backend's Log4Net.config is packed as a config.
			using (var zipFile = ZipFile.Read(zip.FullName))
			{
				// SystemInfo.txt comes from WMI, which Mono does not implement.
				Assert.Equal(new[] { "config/Backend/Log4Net.config", "log/Backend/backend20240101.log", "log/Backend/backend20240107.log", "log/TCM/tcm20240105.log" },
					zipFile.Entries.Select(e => e.FileName).Where(n => n != "SystemInfo.txt").OrderBy(n => n, StringComparer.Ordinal));
			}
		}

		[Fact]
		public async Task GenerateDiagnosisDataZipFile_PacksTheProgramsLogFilesFromItsFolder()
		{
			// log4net, configured by the program's Log4Net.config, writes today's log under this process's folder; it is moved to the backend's.
			var config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TMWebApi.Log4Net.config");
			// A unique repository name keeps this configuration apart from any other repository in
			// the process.
			var repository = LogManager.CreateRepository("Backend-" + Guid.NewGuid());
			XmlConfigurator.Configure(repository, new FileInfo(config));
			LogManager.GetLogger(repository.Name, "test").Info("written by log4net");
			// Shutdown closes the appender, so the file is complete and no longer held open when
			// it is moved.
			repository.Shutdown();
			// Today's log name, relative to the base folder, as the program's config writes it.
			var today = $"App_Data/Logs/TMWeb.{DateTime.Today:yyyy-MM-dd}.log";
			// Yesterday's log is written directly and lies inside the filter from yesterday to
			// today.
			var yesterday = Write($"Backend/App_Data/Logs/TMWeb.{DateTime.Today.AddDays(-1):yyyy-MM-dd}.log", "yesterday");
			File.Move(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, today), Path.Combine(dir.FullName, "Backend", today));
			// A copy of the same config in Backend makes the generator look for logs under
			// Backend's App_Data/Logs, where today's file was moved.
			File.Copy(config, Path.Combine(dir.FullName, "Backend", "Log4Net.config"));
			// A minimal Web.config, which must appear in the zip as a masked config entry.
			Write("Backend/Web.config", "<configuration />");
			var zip = new FileInfo(Path.Combine(dir.FullName, "diagnosis.zip"));

			await new TMWebDiagnosisDataGenerator().GenerateDiagnosisDataZipFileAsync(new DiagnosisDataZipFileGenerationSettingsDto
			{
				DateFilter = new DateFrame(new Date(DateTime.Today.AddDays(-1)), new Date(DateTime.Today)),
				BackendPath = new DirectoryInfo(Path.Combine(dir.FullName, "Backend")),
				ZipFilePath = zip
			}, CancellationToken.None);

			using (var zipFile = ZipFile.Read(zip.FullName))
			using (var reader = new StreamReader(zipFile["log/Backend/" + Path.GetFileName(today)].OpenReader()))
			{
				// Both days' logs are packed next to the two config entries.
				Assert.Equal(new[] { "config/Backend/Log4Net.config", "config/Backend/obfuscated.Web.config", "log/Backend/" + Path.GetFileName(yesterday), "log/Backend/" + Path.GetFileName(today) },
					zipFile.Entries.Select(e => e.FileName).OrderBy(n => n, StringComparer.Ordinal));
				Assert.Contains("written by log4net", reader.ReadToEnd());
			}
		}

		[Fact]
		public void StoreDiagnosisDataInZipFile_PacksTheDatabaseSampleAndDeletesIt()
		{
			var sample = new FileInfo(Write("sample.bak", "backup"));
			var settings = new DiagnosisDataZipFileGenerationSettingsDto { ZipFilePath = new FileInfo(Path.Combine(dir.FullName, "d.zip")) };

			// Packs the sample as Database.bak and then deletes the source file, as the last
			// assertion checks.
			new TMWebDiagnosisDataGenerator().StoreDiagnosisDataInZipFile(settings, new DiagnosisDataDto { DatabaseSampleFile = sample }, CancellationToken.None);

			using (var zipFile = ZipFile.Read(settings.ZipFilePath.FullName))
			using (var reader = new StreamReader(zipFile["Database.bak"].OpenReader()))
			{
				Assert.Equal("backup", reader.ReadToEnd());
			}
			Assert.False(File.Exists(sample.FullName));
		}

		[Theory]
		[InlineData("A", "B", "A")]
		[InlineData("missing", "B", "B")]
		[InlineData(null, "B", "B")]
		[InlineData("missing", null, null)]
		public void FindInstallation_PrefersTheWow6432NodePathOfAnExistingDirectory(string wow6432NodePath, string path, string expected)
		{
			// A and B exist as folders; "missing" names a folder that is never created.
			Directory.CreateDirectory(Path.Combine(dir.FullName, "A"));
			Directory.CreateDirectory(Path.Combine(dir.FullName, "B"));
			// The registry store outlives each case, so keys from earlier cases are removed first;
			// false keeps DeleteSubKeyTree from throwing when a key is absent.
			Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Calvemex", false);
			Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node", false);
			if (wow6432NodePath != null)
			{
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Calvemex\Calvemex WEB", "Path", Path.Combine(dir.FullName, wow6432NodePath));
			}
			if (path != null)
			{
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Calvemex\Calvemex WEB", "Path", Path.Combine(dir.FullName, path));
			}

			// Expected: the Wow6432Node path wins if its folder exists, otherwise the plain path
			// is used, and with no usable path the result is null.
			Assert.Equal(expected == null ? null : Path.Combine(dir.FullName, expected), CalveMexWebInstallationFinder.FindInstallation()?.FullName);
		}
	}
}
