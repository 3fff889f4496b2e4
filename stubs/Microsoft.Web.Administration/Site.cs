// Stands in for Microsoft.Web.Administration's Site, SiteCollection, Binding, ApplicationDefaults and ObjectState: the
// <site> entries of the stand-in ServerManager's file, each with its <application>s, <bindings> and <applicationDefaults>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public enum ObjectState
	{
		Started = 1,
		Stopped = 3
	}

	public class SiteCollection : IEnumerable<Site>
	{
		private readonly ServerManager serverManager;
		private readonly XElement element;

		internal SiteCollection(ServerManager serverManager, XElement element)
		{
			this.serverManager = serverManager;
			this.element = element;
		}

		/// <summary>
		/// The site of that name, or null.
		/// </summary>
		public Site this[string name] => this.FirstOrDefault(site => site.Name == name);

		/// <summary>
		/// Adds a site with an http binding on all addresses ("*:port:") and its root application on physicalPath.
		/// </summary>
		public Site Add(string name, string physicalPath, int port)
		{
			return Add(name, new XElement("binding", new XAttribute("protocol", "http"), new XAttribute("bindingInformation", $"*:{port}:")), physicalPath);
		}

		/// <summary>
		/// Adds a site with an https binding that serves the certificate of the given hash from the given store.
		/// </summary>
		public Site Add(string name, string bindingInformation, string physicalPath, byte[] certificateHash, string certificateStore)
		{
			return Add(name, new XElement("binding", new XAttribute("protocol", "https"), new XAttribute("bindingInformation", bindingInformation),
				new XAttribute("certificateHash", BitConverter.ToString(certificateHash).Replace("-", string.Empty)),
				new XAttribute("certificateStoreName", certificateStore)), physicalPath);
		}

		private Site Add(string name, XElement binding, string physicalPath)
		{
			var id = element.Elements("site").Select(site => (long?)site.Attribute("id") ?? 0).DefaultIfEmpty(0).Max() + 1;
			var siteElement = new XElement("site", new XAttribute("name", name), new XAttribute("id", id), new XElement("bindings", binding));
			element.Add(siteElement);
			var site = new Site(serverManager, siteElement);
			site.Applications.Add("/", physicalPath);
			return site;
		}

		public IEnumerator<Site> GetEnumerator()
		{
			return element.Elements("site").Select(site => new Site(serverManager, site)).ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class Site
	{
		private readonly ServerManager serverManager;
		private readonly XElement element;

		internal Site(ServerManager serverManager, XElement element)
		{
			this.serverManager = serverManager;
			this.element = element;
		}

		public string Name => (string)element.Attribute("name");

		public bool ServerAutoStart
		{
			get => (bool?)element.Attribute("serverAutoStart") ?? true;
			set => element.SetAttributeValue("serverAutoStart", value);
		}

		public IEnumerable<Binding> Bindings => element.Elements("bindings").Elements("binding").Select(binding => new Binding(binding)).ToList();

		public ApplicationDefaults ApplicationDefaults => new ApplicationDefaults(ServerManager.GetOrAdd(element, "applicationDefaults"));

		public ApplicationCollection Applications => new ApplicationCollection(serverManager, element);

		/// <summary>
		/// The web service runs only committed sites with an http or https binding; asking for any other site throws,
		/// as IIS does. A running site is started when it starts with the server.
		/// </summary>
		public ObjectState State
		{
			get
			{
				var committedSite = serverManager.FindCommitted("sites", "site", Name);
				if (committedSite == null
					|| !committedSite.Elements("bindings").Elements("binding").Any(binding => (string)binding.Attribute("protocol") == "http" || (string)binding.Attribute("protocol") == "https"))
				{
					throw new InvalidOperationException($"The web service does not run the site \"{Name}\".");
				}

				return (bool?)committedSite.Attribute("serverAutoStart") ?? true ? ObjectState.Started : ObjectState.Stopped;
			}
		}
	}

	public class Binding
	{
		private readonly XElement element;

		internal Binding(XElement element)
		{
			this.element = element;
		}

		public string Protocol => (string)element.Attribute("protocol");

		public string BindingInformation => (string)element.Attribute("bindingInformation");
	}

	public class ApplicationDefaults
	{
		private readonly XElement element;

		internal ApplicationDefaults(XElement element)
		{
			this.element = element;
		}

		public string ApplicationPoolName
		{
			get => (string)element.Attribute("applicationPool");
			set => element.SetAttributeValue("applicationPool", value);
		}

		public string EnabledProtocols
		{
			get => (string)element.Attribute("enabledProtocols");
			set => element.SetAttributeValue("enabledProtocols", value);
		}
	}
}
