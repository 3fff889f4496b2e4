// Stands in for Microsoft.Web.Administration's Application and ApplicationCollection: the <application path=""
// applicationPool=""><virtualDirectory path="/" physicalPath=""/></application> entries of a site in the stand-in
// ServerManager's file; an application's web configuration is the web.config in its physical path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public class ApplicationCollection : IEnumerable<Application>
	{
		private readonly ServerManager serverManager;
		private readonly XElement siteElement;

		internal ApplicationCollection(ServerManager serverManager, XElement siteElement)
		{
			this.serverManager = serverManager;
			this.siteElement = siteElement;
		}

		/// <summary>
		/// The application at that path, or null.
		/// </summary>
		public Application this[string path] => this.FirstOrDefault(application => application.Path == path);

		public Application Add(string path, string physicalPath)
		{
			var element = new XElement("application", new XAttribute("path", path),
				new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath)));
			siteElement.Add(element);
			return new Application(serverManager, element);
		}

		public void Remove(Application application)
		{
			application.Element.Remove();
		}

		public IEnumerator<Application> GetEnumerator()
		{
			return siteElement.Elements("application").Select(application => new Application(serverManager, application)).ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class Application
	{
		private readonly ServerManager serverManager;

		internal Application(ServerManager serverManager, XElement element)
		{
			this.serverManager = serverManager;
			Element = element;
		}

		internal XElement Element { get; }

		public string Path => (string)Element.Attribute("path");

		public string ApplicationPoolName
		{
			get => (string)Element.Attribute("applicationPool");
			set => Element.SetAttributeValue("applicationPool", value);
		}

		/// <summary>
		/// The web.config in the application's physical path; the ServerManager's CommitChanges writes it when changed.
		/// </summary>
		public Configuration GetWebConfiguration()
		{
			var rootDirectory = Element.Elements("virtualDirectory").First(directory => (string)directory.Attribute("path") == "/");
			return serverManager.GetWebConfiguration((string)rootDirectory.Attribute("physicalPath"));
		}
	}
}
