// Stands in for Microsoft.Practices.Unity.Configuration.UnityConfigurationSection (package Unity.Configuration, not served
// for Unity 5): the handler of the `unity` section, supporting the elements the program's config uses:
// <alias alias="" type=""/>, <namespace name=""/>, <assembly name=""/> and
// <container name=""><register type="" mapTo="" name=""><lifetime type="singleton|transient|hierarchical"/></register></container>.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity.Configuration
{
	public class UnityConfigurationSection : ConfigurationSection
	{
		public const string SectionName = "unity";

		private XElement section;

		protected override void DeserializeSection(XmlReader reader)
		{
			section = XElement.Load(reader);
		}

		internal void Configure(IUnityContainer container, string containerName)
		{
			var containerElement = Children(section, "container").FirstOrDefault(element => (string)element.Attribute("name") == containerName)
				?? throw new ArgumentException("the container " + containerName + " is not defined in the " + SectionName + " section", nameof(containerName));

			foreach (var register in containerElement.Elements())
			{
				if (register.Name.LocalName != "register")
				{
					// Unity.Configuration also accepts instance and extension elements inside a
					// container. This stub rejects every element except register.
					throw new ConfigurationErrorsException("unsupported element " + register.Name.LocalName + " in container " + containerName);
				}

				var type = ResolveType(Attribute(register, "type"));
				var mapTo = (string)register.Attribute("mapTo");
				// Only the lifetime child of register is read. Constructor, property and method
				// children, which Unity.Configuration turns into injection members, are ignored
				// here.
				var lifetime = (string)register.Element(register.Name.Namespace + "lifetime")?.Attribute("type");
				container.RegisterType(type, mapTo == null ? type : ResolveType(mapTo), (string)register.Attribute("name"), CreateLifetimeManager(lifetime));
			}
		}

		private Type ResolveType(string typeName)
		{
			var aliases = Children(section, "alias").ToDictionary(alias => Attribute(alias, "alias"), alias => Attribute(alias, "type"));
			if (aliases.TryGetValue(typeName, out var aliasedTypeName))
			{
				typeName = aliasedTypeName;
			}

			// A short name is looked up in every configured assembly, bare and in each configured namespace.
			var namespaces = Children(section, "namespace").Select(element => Attribute(element, "name") + ".").Prepend(String.Empty);
			var candidates = Children(section, "assembly")
				.SelectMany(assembly => namespaces.Select(prefix => prefix + typeName + ", " + Attribute(assembly, "name")))
				.Prepend(typeName);
			return candidates.Select(candidate => Type.GetType(candidate, throwOnError: false)).FirstOrDefault(type => type != null)
				?? throw new ConfigurationErrorsException("the type " + typeName + " could not be resolved");
		}

		private static ITypeLifetimeManager CreateLifetimeManager(string lifetime)
		{
			switch (lifetime)
			{
				case null:
				case "transient":
					return new TransientLifetimeManager();
				case "singleton":
					return new ContainerControlledLifetimeManager();
				case "hierarchical":
					return new HierarchicalLifetimeManager();
				// Unity.Configuration also accepts other lifetime names, such as perthread and
				// external, or a lifetime manager's type name. Any of those throws here.
				default:
					throw new ConfigurationErrorsException("unsupported lifetime " + lifetime);
			}
		}

		private static IEnumerable<XElement> Children(XElement parent, string localName)
		{
			return parent.Elements().Where(element => element.Name.LocalName == localName);
		}

		private static string Attribute(XElement element, string name)
		{
			return (string)element.Attribute(name) ?? throw new ConfigurationErrorsException("the element " + element.Name.LocalName + " lacks the attribute " + name);
		}
	}
}
