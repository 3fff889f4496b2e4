/*
 * Turns the registered local SQL Server instances into server names usable in a connection, and
 * supplies a fixed download address.
 */
using System;
using System.Collections.Generic;
using static System.Environment;

namespace IXSALIA.Utils.SqlServer
{
    public static class SqlServerInformation
    {
        public static IEnumerable<string> GetLocalServers()
        {
            IList<string> localServers = new List<string>();

            foreach (string instanceName in SqlServerRegistryUtils.GetLocalServers())
            {
                // The default instance is addressed by the machine name alone, while a named
                // instance such as SQLEXPRESS becomes .\SQLEXPRESS.
                if (instanceName == "MSSQLSERVER")
                {
                    localServers.Add(MachineName);
                }
                else
                {
                    localServers.Add(@".\" + instanceName);
                }
            }
            return localServers;
        }

        public static Uri GetDownloadLinkForCurrentOs()
        {
            // The same address is returned on every call, whatever the operating system.
            return new Uri("https://www.vendor-downloads.example/download-login.html");
        }
    }
}
