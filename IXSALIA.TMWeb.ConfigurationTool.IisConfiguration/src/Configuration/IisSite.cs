/*
 * Snapshot of one IIS site as GetIisSites reads it: its name, bindings, whether it is started, its
 * application paths, and whether reading succeeded. Only IsValid can change after construction.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class IisSite
    {
        public string Name { get; private set; }
        public IEnumerable<IisSiteBinding> Bindings { get; private set; }
        public bool IsOnline { get; private set; }
        public IEnumerable<string> ApplicationPaths { get; private set; }

        public bool IsValid { get; set; }

        public IisSite(string name, IEnumerable<IisSiteBinding> bindings, bool isOnline, IEnumerable<string> applicationPaths, bool isValid)
        {
            Name = name;
            Bindings = bindings;
            IsOnline = isOnline;
            ApplicationPaths = applicationPaths;
            IsValid = isValid;
        }
    }
}
