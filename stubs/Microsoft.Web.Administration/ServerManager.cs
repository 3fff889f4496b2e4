// Stands in for Microsoft.Web.Administration.ServerManager (IIS administration, only on Windows with IIS): the server's
// application pools and sites kept in an applicationHost.config-like file
// (<configuration><system.applicationHost><applicationPools/><sites/></system.applicationHost></configuration>).
// Changes stay in memory until CommitChanges writes that file and every changed web.config. Only the members the
// configuration tool calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public class ServerManager : IDisposable
	{
		/// <summary>
		/// The file holding the server's configuration, read by every new ServerManager.
		/// </summary>
		public static string ApplicationHostConfigurationPath { get; set; } = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "inetsrv", "config", "applicationHost.config");

		private readonly string path;
		private readonly XDocument document;
		private readonly Dictionary<string, Configuration> webConfigurations = new Dictionary<string, Configuration>();
		private bool disposed;

		public ServerManager()
		{
			path = ApplicationHostConfigurationPath;
			document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
			var applicationHost = GetOrAdd(document.Root, "system.applicationHost");
			ApplicationPools = new ApplicationPoolCollection(this, GetOrAdd(applicationHost, "applicationPools"));
			Sites = new SiteCollection(this, GetOrAdd(applicationHost, "sites"));
		}

		public ApplicationPoolCollection ApplicationPools { get; }

		public SiteCollection Sites { get; }

		public void CommitChanges()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(nameof(ServerManager));
			}

			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			document.Save(path);
			foreach (var webConfiguration in webConfigurations.Values)
			{
				webConfiguration.Save();
			}

			// Committed web.config files are read again when next asked for, so edits made to them since are kept.
			webConfigurations.Clear();
		}

		public void Dispose()
		{
			disposed = true;
		}

		internal Configuration GetWebConfiguration(string physicalPath)
		{
			var fileName = Path.Combine(Environment.ExpandEnvironmentVariables(physicalPath), "web.config");
			if (!webConfigurations.TryGetValue(fileName, out var configuration))
			{
				configuration = new Configuration(fileName);
				webConfigurations.Add(fileName, configuration);
			}

			return configuration;
		}

		/// <summary>
		/// The named entry as the running server knows it: from the committed file, null when it is not committed.
		/// </summary>
		internal XElement FindCommitted(string collectionName, string elementName, string name)
		{
			return File.Exists(path)
				? XDocument.Load(path).Root?.Element("system.applicationHost")?.Element(collectionName)?.Elements(elementName)
					.FirstOrDefault(element => (string)element.Attribute("name") == name)
				: null;
		}

		internal static XElement GetOrAdd(XElement parent, string name)
		{
			var element = parent.Element(name);
			if (element == null)
			{
				element = new XElement(name);
				parent.Add(element);
			}

			return element;
		}
	}
}
