// Stands in for Microsoft.Web.Administration's Configuration, ConfigurationSection, ConfigurationElementCollection and
// ConfigurationElement for an application's web.config: a section path such as "system.webServer/staticContent" names
// nested elements, a collection's entries are its child elements (<remove>/<clear> aside) and an element's values are
// its attributes. A changed file is written by the ServerManager's CommitChanges.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public class Configuration
	{
		private readonly string fileName;
		private readonly XDocument document;

		internal Configuration(string fileName)
		{
			this.fileName = fileName;
			document = File.Exists(fileName) ? XDocument.Load(fileName) : new XDocument(new XElement("configuration"));
		}

		internal bool IsChanged { get; set; }

		public ConfigurationSection GetSection(string sectionPath)
		{
			var element = document.Root;
			foreach (var name in sectionPath.Split('/'))
			{
				element = ServerManager.GetOrAdd(element, name);
			}

			return new ConfigurationSection(this, element);
		}

		internal void Save()
		{
			if (IsChanged)
			{
				document.Save(fileName);
				IsChanged = false;
			}
		}
	}

	public class ConfigurationSection
	{
		private readonly Configuration configuration;
		private readonly XElement element;

		internal ConfigurationSection(Configuration configuration, XElement element)
		{
			this.configuration = configuration;
			this.element = element;
		}

		public ConfigurationElementCollection GetCollection()
		{
			return new ConfigurationElementCollection(configuration, element);
		}
	}

	public class ConfigurationElementCollection : IEnumerable<ConfigurationElement>
	{
		private readonly Configuration configuration;
		private readonly XElement element;

		internal ConfigurationElementCollection(Configuration configuration, XElement element)
		{
			this.configuration = configuration;
			this.element = element;
		}

		/// <summary>
		/// A new entry of the given element name; it joins the collection through Add.
		/// </summary>
		public ConfigurationElement CreateElement(string elementTagName)
		{
			return new ConfigurationElement(configuration, new XElement(elementTagName));
		}

		public ConfigurationElement Add(ConfigurationElement element)
		{
			this.element.Add(element.Element);
			configuration.IsChanged = true;
			return element;
		}

		public IEnumerator<ConfigurationElement> GetEnumerator()
		{
			return element.Elements()
				.Where(entry => entry.Name != "remove" && entry.Name != "clear")
				.Select(entry => new ConfigurationElement(configuration, entry))
				.ToList()
				.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationElement
	{
		private readonly Configuration configuration;

		internal ConfigurationElement(Configuration configuration, XElement element)
		{
			this.configuration = configuration;
			Element = element;
		}

		internal XElement Element { get; }

		/// <summary>
		/// The attribute's value, null when the element has none.
		/// </summary>
		public object this[string attributeName]
		{
			get => (string)Element.Attribute(attributeName);
			set
			{
				Element.SetAttributeValue(attributeName, value);
				configuration.IsChanged = true;
			}
		}
	}
}
