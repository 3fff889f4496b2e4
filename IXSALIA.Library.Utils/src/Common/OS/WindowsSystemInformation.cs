/*
 * Maps the running system to a WindowsVersionType by reading the CurrentVersion registry key.
 * GetCurrent is the only way to get an instance. It returns Unknown off Windows NT or when the key
 * is missing. Otherwise it passes the version text and a server flag to GetWindowsVersionType.
 */
using System;
using Microsoft.Win32;
namespace IXSALIA.Library.Utils.Common.OS {
	/// <summary>
	/// The Windows version of the running system, read from
	/// HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion.
	/// </summary>
	public class WindowsSystemInformation {
		private const string currentVersionKeyPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
		private WindowsSystemInformation(WindowsVersionType windowsVersionType) {
			WindowsVersionType = windowsVersionType;
		}
		public WindowsVersionType WindowsVersionType { get; }
		public static WindowsSystemInformation GetCurrent() {
			if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
				return new WindowsSystemInformation(WindowsVersionType.Unknown);
			}
			// RegistryView.Registry64 selects the 64-bit view of the hive even when the process
			// itself is 32-bit.
			using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			using (RegistryKey currentVersionKey = baseKey.OpenSubKey(currentVersionKeyPath)) {
				if (currentVersionKey == null) {
					return new WindowsSystemInformation(WindowsVersionType.Unknown);
				}
				// Windows 10 and later report their major number separately; CurrentVersion stays "6.3" there.
				string version = currentVersionKey.GetValue("CurrentMajorVersionNumber") is int majorVersion
					? majorVersion + ".0"
					: currentVersionKey.GetValue("CurrentVersion") as string;
				// InstallationType is compared ignoring case. A missing or non-string value gives
				// null, so the system counts as a client.
				bool isServer = "Server".Equals(currentVersionKey.GetValue("InstallationType") as string, StringComparison.OrdinalIgnoreCase);
				return new WindowsSystemInformation(GetWindowsVersionType(version, isServer));
			}
		}
		private static WindowsVersionType GetWindowsVersionType(string version, bool isServer) {
			// Example: major version 10 gives "10.0", which maps to Windows10, or to Unknown on a
			// server. A server reporting "6.1" is Unknown as well.
			switch (version) {
				case "6.1":
					return isServer ? WindowsVersionType.Unknown : WindowsVersionType.Windows7;
				case "6.2":
					return isServer ? WindowsVersionType.Server2012 : WindowsVersionType.Windows8;
				case "6.3":
					return isServer ? WindowsVersionType.Server2012r2 : WindowsVersionType.Windows8_1;
				case "10.0":
					return isServer ? WindowsVersionType.Unknown : WindowsVersionType.Windows10;
				// Any other text lands here, including null when neither registry value exists.
				default:
					return WindowsVersionType.Unknown;
			}
		}
	}
}
