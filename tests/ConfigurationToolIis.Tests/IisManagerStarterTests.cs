/*
 * Checks IisManagerStarter.StartIisManager against a fake Windows directory. Each test points the
 * windir environment variable at a new temp folder and may register the IIS manager under the App
 * Paths key in HKEY_LOCAL_MACHINE. The starter is then expected to report whether the registration
 * and the executable exist and, on success, to launch it. Dispose deletes the registry key, clears
 * windir and removes every file the tests created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.StartManager;
using Microsoft.Win32;
using Xunit;

namespace ConfigurationToolIis.Tests
{
	public class IisManagerStarterTests : IDisposable
	{
		private const string appPathKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\InetMgr.exe";

		/// <summary>
		/// Created in the field initializer so the constructor can set windir to it.
		/// </summary>
		private readonly string windowsDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "windir-" + Guid.NewGuid().ToString("N"))).FullName;

		public IisManagerStarterTests()
		{
			Environment.SetEnvironmentVariable("windir", windowsDirectory);
		}

		public void Dispose()
		{
			// Passing false suppresses the exception when a test never created the key.
			Registry.LocalMachine.DeleteSubKeyTree(appPathKey, false);
			Environment.SetEnvironmentVariable("windir", null);
			// On Mono this name, backslashes included, is a single file beside windowsDirectory
			// rather than inside it, so the recursive delete below would not reach it.
			File.Delete(windowsDirectory + @"\system32\inetsrv\InetMgr.exe");
			Directory.Delete(windowsDirectory, true);
		}

		/// <summary>
		/// The manager is started when IIS registers it. Mono checks the file under its Windows name (backslashes are part of
		/// the file name here) and starts it with the slashes turned, so the test puts the manager at both.
		/// </summary>
		[Fact]
		public void StartsTheRegisteredIisManager()
		{
			// The default, empty-named value holds the path with %windir% unexpanded, so the
			// starter has to expand it from the variable set in the constructor.
			Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + appPathKey, string.Empty, @"%windir%\system32\inetsrv\InetMgr.exe");
			var started = Path.Combine(windowsDirectory, "started");
			var manager = Path.Combine(Directory.CreateDirectory(Path.Combine(windowsDirectory, "system32", "inetsrv")).FullName, "InetMgr.exe");
			// A shell script that creates the marker file, so the test can see that the manager
			// actually ran.
			File.WriteAllText(manager, "#!/bin/sh\ntouch '" + started + "'\n");
			// WaitForExit makes sure the script is executable before the starter launches it.
			Process.Start("chmod", "+x " + manager).WaitForExit();
			// An empty placeholder under the backslash name, for the existence check.
			File.WriteAllText(windowsDirectory + @"\system32\inetsrv\InetMgr.exe", string.Empty);

			Assert.Equal(StartIisManagerStatusType.Success, IisManagerStarter.StartIisManager());

			// Polls up to ten seconds for the marker file, because the started script may finish
			// after StartIisManager returns.
			Assert.True(SpinWait.SpinUntil(() => File.Exists(started), 10000));
		}

		/// <summary>
		/// No registration gives MissingIisFeature, and a registration whose file is absent gives
		/// ExecutionFileNotAvailable.
		/// </summary>
		[Theory]
		[InlineData(false, StartIisManagerStatusType.MissingIisFeature)]
		[InlineData(true, StartIisManagerStatusType.ExecutionFileNotAvailable)]
		public void ReportsWhatKeepsTheManagerFromStarting(bool isRegistered, StartIisManagerStatusType expected)
		{
			if (isRegistered)
			{
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + appPathKey, string.Empty, @"%windir%\system32\inetsrv\InetMgr.exe");
			}

			Assert.Equal(expected, IisManagerStarter.StartIisManager());
		}
	}
}
