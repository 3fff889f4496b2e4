/*
 * Reads and writes SQL Server settings under HKEY_LOCAL_MACHINE through the advapi32 registry
 * functions. If the processor reports a 64-bit address width, each read queries both the 64-bit
 * and the 32-bit registry view and concatenates the results. Each write goes to both views and
 * counts as done if either succeeds. Instance-level helpers first turn an instance name into its
 * registry instance id via GetInstanceName, then build paths below that id for login mode, TCP
 * port and the TCP enabled flag. Raw value bytes are split on zero bytes, so a multi-string value
 * yields several entries. Most failures surface as empty strings, empty arrays or false.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Utils.SqlServer.Version;

namespace IXSALIA.Utils.SqlServer
{
    public static class SqlServerRegistryUtils
    {

        #region SQL Server Registry keys

        /// <summary>
        /// Root path holding InstalledInstances; the instance-specific paths below repeat this
        /// prefix as literal strings, so changing this constant does not move them.
        /// </summary>
        public const string SqlServerRegistryKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";

        #endregion

        #region DLL imports

        /// <summary>
        /// Access-right and view flags OR-ed into the sam argument of RegOpenKeyEx: reads use
        /// KEY_QUERY_VALUE and writes KEY_SET_VALUE, each combined with KEY_WOW64_64KEY,
        /// KEY_WOW64_32KEY or 0 for the process's default view.
        /// </summary>
        private const int KEY_QUERY_VALUE = 0x1;
        private const int KEY_SET_VALUE = 0x2;
        private const int KEY_CREATE_SUB_KEY = 0x4;
        private const int KEY_ENUMERATE_SUB_KEYS = 0x8;
        private const int KEY_NOTIFY = 0x10;
        private const int KEY_CREATE_LINK = 0x20;
        private const int KEY_WOW64_32KEY = 0x0200;
        private const int KEY_WOW64_64KEY = 0x0100;
        private const int KEY_WOW64_RES = 0x0300;

        /// <summary>
        /// Win32 success code of the registry functions; any other return value is an error code.
        /// </summary>
        private const int ERROR_NONE = 0;

        /// <summary>
        /// Registry value type codes, written by the setters and compared with the type
        /// RegQueryValueEx reports when parsing.
        /// </summary>
        private const uint REG_SZ = 1;
        private const uint REG_DWORD = 4;

        /// <summary>
        /// Binds the Unicode RegOpenKeyExW; on success phkResult holds an open key that RegCloseKey
        /// releases.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyEx")]
        public static extern int RegOpenKeyEx(UIntPtr hKey, string subKey, uint options, int sam, out UIntPtr phkResult);

        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey")]
        private static extern int RegCloseKey(UIntPtr hKey);


        /// <summary>
        /// Declared without a CharSet, so the default ANSI marshalling applies: the value name goes
        /// in as ANSI and string data comes back as single-byte ANSI text, which the zero-byte
        /// splitting and Encoding.Default decoding below rely on. Passing IntPtr.Zero as lpData
        /// makes the call report only the required size in lpcbData.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, EntryPoint = "RegQueryValueEx")]
        public static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, IntPtr lpData, ref uint lpcbData);

        /// <summary>
        /// The RegSetValueEx overloads differ in how lpData is marshalled: Int32 or Int64 by
        /// reference, raw pointer, string, or byte by reference. cbData must give the size of that
        /// data in bytes.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "RegSetValueExW")]
        private static extern int RegSetValueEx(UIntPtr hKey, [MarshalAs(UnmanagedType.LPWStr)] string lpValueName, Int32 Reserved, UInt32 dwType, ref Int32 lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "RegSetValueExA")]
        private static extern int RegSetValueExA(UIntPtr hKey, [MarshalAs(UnmanagedType.LPStr)] string lpValueName, Int32 Reserved, UInt32 dwType, ref Int32 lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "RegSetValueExW")]
        private static extern int RegSetValueEx(UIntPtr hKey, [MarshalAs(UnmanagedType.LPWStr)] string lpValueName, Int32 Reserved, UInt32 dwType, ref Int64 lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "RegSetValueExA")]
        private static extern int RegSetValueExA(UIntPtr hKey, [MarshalAs(UnmanagedType.LPStr)] string lpValueName, Int32 Reserved, UInt32 dwType, ref Int64 lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "RegSetValueExW")]
        private static extern int RegSetValueEx(UIntPtr hKey, [MarshalAs(UnmanagedType.LPWStr)] string lpValueName, Int32 Reserved, UInt32 dwType, IntPtr lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "RegSetValueEA")]
        private static extern int RegSetValueExA(UIntPtr hKey, [MarshalAs(UnmanagedType.LPStr)] string lpValueName, Int32 Reserved, UInt32 dwType, [MarshalAs(UnmanagedType.LPStr)] String lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "RegSetValueExW")]
        private static extern int RegSetValueEx(UIntPtr hKey, [MarshalAs(UnmanagedType.LPWStr)] string lpValueName, Int32 Reserved, UInt32 dwType, ref byte lpData, Int32 cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "RegSetValueExA")]
        private static extern int RegSetValueExA(UIntPtr hKey, [MarshalAs(UnmanagedType.LPStr)] string lpValueName, Int32 Reserved, UInt32 dwType, ref byte lpData, Int32 cbData);
        #endregion


        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(SqlServerRegistryUtils));

        /// <summary>
        /// Predefined root handle of HKEY_LOCAL_MACHINE; every key opened in this class is relative
        /// to it.
        /// </summary>
        private static readonly UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;

        /// <summary>
        /// Asks WMI afresh on every read, so each merged read or dual write below issues a query,
        /// and the first Win32_Processor entry decides. Any WMI failure, or no processor entries,
        /// yields false, and callers then use only the default view (wowKey 0).
        /// </summary>
        private static bool Is64BitMachine
        {
            get
            {
                try
                {
                    using (ManagementObjectSearcher mosProcessor = new ManagementObjectSearcher("SELECT AddressWidth FROM Win32_Processor"))
                    {
                        foreach (ManagementObject moProcessor in mosProcessor.Get())
                        {
                            // Unboxing requires AddressWidth to be a ushort; any other type
                            // throws, which the catch turns into false.
                            return (ushort)moProcessor["AddressWidth"] == 64;
                        }
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }
        }


        /// <summary>
        /// Maps an instance name to the instance id stored as that name's value under Instance
        /// Names\SQL; callers use the id as the subkey below Microsoft SQL Server. A null or empty
        /// name, a missing value or a failed read all give an empty string.
        /// </summary>
        public static string GetInstanceName(string localSqlServerInstanceName)
        {
            if(string.IsNullOrEmpty(localSqlServerInstanceName))
            {
                return string.Empty;
            }

            try
            {
                // Only a leading .\ is removed, so .\SQLEXPRESS is looked up as SQLEXPRESS, while
                // a name such as HOST\SQLEXPRESS is looked up unchanged.
                if (localSqlServerInstanceName.StartsWith(@".\"))
                {
                    localSqlServerInstanceName = localSqlServerInstanceName.Substring(2);
                }
                return GetKeyAsString(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL\", localSqlServerInstanceName);
            }
            catch(Exception e)
            {
                logger.Debug("could not get instance name", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// LoginMode is a DWORD that DoGetKeyAsStringArray returns as decimal text of its low byte,
        /// so mixed mode (2) arrives as "2". An empty or non-numeric result makes int.Parse throw
        /// and yields false.
        /// </summary>
        public static bool SQLAuthentificationIsSetToAlsoSqlServerAuth(string sqlServer)
        {
            string instanceName = GetInstanceName(sqlServer);
            string strSecMode = GetKeyAsString(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\MSSQLServer", "LoginMode");
            try
            {
                return int.Parse(strSecMode) == 2;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the other helpers this takes an instance id, not a name, and does not call
        /// GetInstanceName. Null throws ArgumentNullException; a missing value gives an empty
        /// string.
        /// </summary>
        public static string GetSqlServerVersion(string sqlServerInstanceId)
        {
            if (sqlServerInstanceId == null)
            {
                throw new ArgumentNullException("sqlServerInstanceId");
            }
            return GetKeyAsString(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlServerInstanceId + @"\MSSQLServer\CurrentVersion", "CurrentVersion");
        }

        /// <summary>
        /// Returns the first entry of the merged array. On a 64-bit machine the 32-bit view's
        /// entries come first, so when both views hold the value the 32-bit one wins.
        /// </summary>
        internal static string GetKeyAsString(string registrySubkey, string key)
        {
            string[] keyAsStringArray = GetKeyAsStringArray(registrySubkey, key);
            if(keyAsStringArray != null && keyAsStringArray.Length > 0)
            {
                return keyAsStringArray[0];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a non-null array. On 64-bit both views are read; when both are non-empty the
        /// result is the 32-bit entries followed by the 64-bit ones, e.g. {"A"} and {"B"} give
        /// {"A", "B"}, and identical entries from the two views appear twice.
        /// </summary>
        internal static string[] GetKeyAsStringArray(string registrySubkey, string key)
        {
            if (Is64BitMachine)
            {
                string[] key64 = DoGetKeyAsStringArray(registrySubkey, key, KEY_WOW64_64KEY);
                string[] key32 = DoGetKeyAsStringArray(registrySubkey, key, KEY_WOW64_32KEY);

                if (key32 == null)
                {
                    if (key64 == null)
                    {
                        return new string[] { };
                    }
                    else
                    {
                        return key64;
                    }
                }
                else if(key64 == null || key64.Length == 0)
                {
                    return key32;
                }
                else if(key32.Length == 0)
                {
                    return key64;
                }
                

                string[] keyResult = new string[key32.Length + key64.Length];
                for (int i = 0; i < key32.Length; i++)
                {
                    keyResult[i] = key32[i];
                }
                for (int i = 0; i < key64.Length; i++)
                {
                    keyResult[key32.Length + i] = key64[i];
                }
                return keyResult;

            }
            else
            {
                // Without 64-bit detection only the process's default view is read.
                return DoGetKeyAsStringArray(registrySubkey, key, 0);
            }
        }

        /// <summary>
        /// Both views are always written: the 64-bit result is stored first and the 32-bit call
        /// sits on the left of ||, so it is never short-circuited. Returns true if either write
        /// succeeded.
        /// </summary>
        internal static bool SetKeyAsString(string registrySubkey, string key, string value)
        {
            if(Is64BitMachine)
            {
                bool result64 = DoSetKeyAsString(registrySubkey, key, value, KEY_WOW64_64KEY);
                return (DoSetKeyAsString(registrySubkey, key, value, KEY_WOW64_32KEY) || result64);
            }
            else
            {
                return DoSetKeyAsString(registrySubkey, key, value, 0);
            }
        }

        /// <summary>
        /// Same dual-view rule as SetKeyAsString, storing a 4-byte REG_DWORD.
        /// </summary>
        internal static bool SetKeyAsDWord(string registrySubkey, string key, Int32 value)
        {
            if (Is64BitMachine)
            {
                bool result64 = DoSetKeyAsDWord(registrySubkey, key, value, KEY_WOW64_64KEY);
                return (DoSetKeyAsDWord(registrySubkey, key, value, KEY_WOW64_32KEY) || result64);
            }
            else
            {
                return DoSetKeyAsDWord(registrySubkey, key, value, 0);
            }
        }

        /// <summary>
        /// Reads the TcpPort string under IPAll; empty when the value is missing or the lookup
        /// fails.
        /// </summary>
        internal static string GetSqlServerPort(string sqlServer)
        {
            string instanceName = GetInstanceName(sqlServer);
            return GetKeyAsString(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\MSSQLServer\SuperSocketNetLib\Tcp\IPAll", "TcpPort");
        }

        /// <summary>
        /// InstalledInstances is a multi-string value, so each listed instance name becomes one
        /// entry; on 64-bit the names from both views are merged.
        /// </summary>
        internal static string[] GetLocalServers()
        {
            return GetKeyAsStringArray(SqlServerRegistryKey, "InstalledInstances");
        }

        /// <summary>
        /// Reads InstalledInstances from the view chosen by key (a KEY_WOW64_* flag or 0) and turns
        /// each instance name into a server name. MSSQLSERVER becomes the machine name and any
        /// other name becomes machine\name: {"MSSQLSERVER", "SQLEXPRESS"} on machine PC1 gives
        /// {"PC1", "PC1\SQLEXPRESS"}. Errors are logged at debug level and give an empty array.
        /// </summary>
        internal static string[] DoGetLocalInstances(int key)
        {
            string[] instances = new string[0];
            try
            {
                int i;
                UIntPtr hKey;
                i = SqlServerRegistryUtils.RegOpenKeyEx(HKEY_LOCAL_MACHINE, SqlServerRegistryUtils.SqlServerRegistryKey, 0,
                                          KEY_QUERY_VALUE | key, out hKey);
                if (i == ERROR_NONE)
                {   // open succeeded
                    try
                    {
                    uint iLength = 0;
                    uint iType;
                    // The first call, with a null data pointer, only fills iLength with the
                    // required byte count; both buffers are then sized to it, so any single entry
                    // fits in bufferRow.
                    SqlServerRegistryUtils.RegQueryValueEx(hKey, "InstalledInstances", 0, out iType, IntPtr.Zero, ref iLength);
                    Byte[] buffer = new Byte[iLength];
                    Byte[] bufferRow = new Byte[iLength];

                    List<string> list = new List<string>();
                    // Pinned so the address stays fixed while native code writes into the buffer;
                    // the handle is freed in finally even if the call throws.
                    GCHandle h = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    try
                    {
                        SqlServerRegistryUtils.RegQueryValueEx(hKey, "InstalledInstances", 0, out iType, h.AddrOfPinnedObject(), ref iLength);
                    }
                    finally {
                        h.Free();
                    }

                    int iCurrentRow = 0;
                    int j = 0;
                    // Bytes are copied into bufferRow until a zero byte; each zero closes an
                    // entry, which is decoded with the ANSI code page and trimmed of padding
                    // zeros. Empty entries such as the final terminator are skipped, so bytes
                    // A\0B\0\0 give "A", "B". Only text followed by a zero byte is added.
                    for (; iCurrentRow < buffer.Length; iCurrentRow++)
                    {
                        if (buffer[iCurrentRow] != '\0')
                        {
                            bufferRow[j++] = buffer[iCurrentRow];
                        }
                        else
                        {
                            j = 0;
                            string instanceSubKeyName = Encoding.Default.GetString(bufferRow).Trim(new char[] { '\0' });
                            if(!string.IsNullOrEmpty(instanceSubKeyName))
                            {
                                list.Add(instanceSubKeyName);
                            }
                            bufferRow = new Byte[iLength];
                        }
                    }

                    instances = new string[list.Count];
                    list.CopyTo(instances);
                    }
                    finally
                    {
                        RegCloseKey(hKey);
                    }
                }
            }
            catch(Exception e)
            {
                logger.Debug("could not get local instances", e);
            }

            // Runs after the catch, so an empty array from a failure passes through unchanged.
            for(int i = 0; i< instances.Length; i++)
            {
                if(instances[i] == "MSSQLSERVER")
                {
                    instances[i] = Environment.MachineName;
                }
                else
                {
                    instances[i] = Environment.MachineName + @"\" + instances[i];
                }
            }
            return instances;
        }

        /// <summary>
        /// True only when the TCP Enabled flag reads "1" and a TcpPort value is present.
        /// </summary>
        internal static bool SQLServerIsConfiguredForNetwork(string sqlserver)
        {
            return SQLServerIsEnabledForNetwork(sqlserver) && SQLServerPortIsSet(sqlserver);
        }

        /// <summary>
        /// True when network access is not fully set up or SQL logins are not accepted; either
        /// missing piece means configuration is needed.
        /// </summary>
        internal static bool SQLServerMustBeConfigured(string sqlserver)
        {
            return !SQLServerIsConfiguredForNetwork(sqlserver) || !SQLAuthentificationIsSetToAlsoSqlServerAuth(sqlserver);
        }

        /// <summary>
        /// Returns the registry instance id of the instance named SQLEXPRESS, or an empty string if
        /// there is none.
        /// </summary>
        internal static string GetDefaultInstanceName()
        {
            return GetInstanceName("SQLEXPRESS");
        }

        /// <summary>
        /// Sets a static TCP port of 1433 (written as a string) and the TCP Enabled DWORD to 1, in
        /// both views on 64-bit. The DWORD write runs before the &amp;&amp;, so it is attempted
        /// even if the port write failed; true only if both succeeded.
        /// </summary>
        internal static bool MakeAccessableViaNetwork(string sqlserver)
        {
            string instanceName = GetInstanceName(sqlserver);
            bool result = SetKeyAsString(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\MSSQLServer\SuperSocketNetLib\Tcp\IPAll", "TcpPort", "1433");
            result = SetKeyAsDWord(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\MSSQLServer\SuperSocketNetLib\Tcp", "Enabled", 1) && result;
            return result;
        }

        /// <summary>
        /// Only the Instance Names mapping is consulted; nothing else about the instance is read.
        /// </summary>
        internal static bool SQLExpressServerIsInstalled(string sqlserver)
        {
            if(string.IsNullOrEmpty(GetInstanceName(sqlserver)))
            {
                // no instance name found => no SQL server installed
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes LoginMode 2, the value SQLAuthentificationIsSetToAlsoSqlServerAuth checks for,
        /// and returns SetKeyAsDWord's result.
        /// </summary>
        internal static bool ChangeAuthentificationToAlsoSQLServerAuth(string sqlserver)
        {
            string instanceName = GetInstanceName(sqlserver);
            return SetKeyAsDWord(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\MSSQLServer", "LoginMode", 2);
        }

        /// <summary>
        /// Reads one value from one registry view and splits its raw bytes at zero bytes; string
        /// data gives one entry per zero-terminated text. For REG_DWORD each entry is the first
        /// byte of its row: 1 stored as 01 00 00 00 gives {"1", "0", "0"}, so a caller reading the
        /// first entry sees the low-order byte. A failed open gives an empty array; exceptions are
        /// logged as errors and also give an empty array.
        /// </summary>
        private static string[] DoGetKeyAsStringArray(string registrySubkey, string key, int wowKey)
        {
            string[] instances = new string[0];
            try
            {
                int i;
                UIntPtr hKey;
                i = SqlServerRegistryUtils.RegOpenKeyEx(HKEY_LOCAL_MACHINE, registrySubkey, 0, KEY_QUERY_VALUE | wowKey, out hKey);
                if (i == ERROR_NONE)
                {   // open succeeded
                    try
                    {
                    uint iLength = 0;
                    uint iType;
                    // Same size query and pinned second read as in DoGetLocalInstances, but for
                    // any value name.
                    SqlServerRegistryUtils.RegQueryValueEx(hKey, key, 0, out iType, IntPtr.Zero, ref iLength);
                    Byte[] buffer = new Byte[iLength];
                    Byte[] bufferRow = new Byte[iLength];

                    List<string> list = new List<string>();
                    GCHandle h = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    try
                    {
                        SqlServerRegistryUtils.RegQueryValueEx(hKey, key, 0, out iType, h.AddrOfPinnedObject(), ref iLength);
                    }
                    finally
                    {
                        h.Free();
                    }

                    int iCurrentRow = 0;
                    int j = 0;
                    for (; iCurrentRow < buffer.Length; iCurrentRow++)
                    {
                        if (buffer[iCurrentRow] != '\0')
                        {
                            bufferRow[j++] = buffer[iCurrentRow];
                        }
                        else
                        {
                            j = 0;
                            // iType is filled by the queries; any type other than REG_DWORD,
                            // including REG_SZ and multi-string, is decoded as text.
                            if (iType != REG_DWORD)
                            {
                                string instanceSubKeyName = Encoding.Default.GetString(bufferRow).Trim(new char[] { '\0' });
                                if (!string.IsNullOrEmpty(instanceSubKeyName))
                                {
                                    list.Add(instanceSubKeyName);
                                }
                            }
                            else
                            {
                                int intValue = bufferRow[0];
                                list.Add(intValue.ToString());
                            }
                            bufferRow = new Byte[iLength];
                        }
                    }

                    instances = new string[list.Count];
                    list.CopyTo(instances);
                    }
                    finally
                    {
                        RegCloseKey(hKey);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("could not get value from Windows registry key (registrySubkey = " + registrySubkey + ", " + $"{nameof(key)} = {key}, {nameof(wowKey)} = {wowKey})", e);
            }
            return instances;
        }

        /// <summary>
        /// Single-view counterpart of GetKeyAsString: the first entry from that view, or empty.
        /// </summary>
        private static string DoGetKeyAsString(string registrySubkey, string key, int wowKey)
        {
            string[] keyAsStringArray = DoGetKeyAsStringArray(registrySubkey, key, wowKey);
            if (keyAsStringArray != null && keyAsStringArray.Length > 0)
            {
                return keyAsStringArray[0];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Opens the key for writing in the chosen view and stores value as REG_SZ. A failed open
        /// gives false; a null value throws inside the try, is logged and gives false.
        /// </summary>
        private static bool DoSetKeyAsString(string registrySubkey, string key, string value, int wowKey)
        {
            try
            {
                int i;
                UIntPtr hKey;
                i = SqlServerRegistryUtils.RegOpenKeyEx(HKEY_LOCAL_MACHINE, registrySubkey, 0, KEY_SET_VALUE | wowKey, out hKey);
                if (i == ERROR_NONE)
                {
                    // Byte count includes the terminator: "1433" with 2-byte characters gives (4 +
                    // 1) * 2 = 10.
                    int bufferLength = (value.Length + 1) * System.Runtime.InteropServices.Marshal.SystemDefaultCharSize;
                    // Copies the string to unmanaged memory in the platform default character set,
                    // matching the Unicode RegSetValueExW overload that takes an IntPtr.
                    IntPtr bufferPointer = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
                    return (RegSetValueEx(hKey, key, 0, REG_SZ, bufferPointer, bufferLength) == ERROR_NONE);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                logger.Error("could not set value of Windows registry key (registrySubkey = " + registrySubkey + ", " + $"{nameof(key)} = {key}, {nameof(wowKey)} = {wowKey}, {nameof(value)}: {value})", e);
                return false;
            }
        }

        /// <summary>
        /// Same open-and-write pattern as DoSetKeyAsString, passing the Int32 by reference with a
        /// size of 4 bytes as REG_DWORD.
        /// </summary>
        private static bool DoSetKeyAsDWord(string registrySubkey, string key, Int32 value, int wowKey)
        {
            try
            {
                int i;
                UIntPtr hKey;
                i = SqlServerRegistryUtils.RegOpenKeyEx(HKEY_LOCAL_MACHINE, registrySubkey, 0, KEY_SET_VALUE | wowKey, out hKey);
                if (i == ERROR_NONE)
                {
                    return (RegSetValueEx(hKey, key, 0, REG_DWORD, ref value, 4) == ERROR_NONE);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                logger.Error("could not set value of Windows registry key as DWORD (registrySubkey = " + registrySubkey + ", " + $"{nameof(key)} = {key}, {nameof(wowKey)} = {wowKey}, {nameof(value)}: {value})", e);
                return false;
            }
        }

        /// <summary>
        /// Compares with "1" because the DWORD reader returns the low byte as decimal text.
        /// </summary>
        private static bool SQLServerIsEnabledForNetwork(string sqlserver)
        {
            string instanceName = GetInstanceName(sqlserver);
            string enabled = GetKeyAsString(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\MSSQLServer\SuperSocketNetLib\Tcp", "Enabled");
            return "1".Equals(enabled);
        }

        /// <summary>
        /// Any non-empty TcpPort counts as set; its value is not checked.
        /// </summary>
        private static bool SQLServerPortIsSet(string sqlserver)
        {
            return !String.IsNullOrEmpty(GetSqlServerPort(sqlserver));
        }

    }
}
