// Stands in for Microsoft.Web.Administration's ApplicationPool, ApplicationPoolCollection, ApplicationPoolRecycling and
// ManagedPipelineMode: the <add name="" managedRuntimeVersion="" managedPipelineMode=""><recycling
// disallowOverlappingRotation=""/></add> entries under <applicationPools> of the stand-in ServerManager's file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public enum ManagedPipelineMode
	{
		Integrated = 0,
		Classic = 1
	}

	public class ApplicationPoolCollection : IEnumerable<ApplicationPool>
	{
		private readonly ServerManager serverManager;
		private readonly XElement element;

		internal ApplicationPoolCollection(ServerManager serverManager, XElement element)
		{
			this.serverManager = serverManager;
			this.element = element;
		}

		public ApplicationPool Add(string name)
		{
			var poolElement = new XElement("add", new XAttribute("name", name));
			element.Add(poolElement);
			return new ApplicationPool(serverManager, poolElement);
		}

		public IEnumerator<ApplicationPool> GetEnumerator()
		{
			return element.Elements("add").Select(pool => new ApplicationPool(serverManager, pool)).ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ApplicationPool
	{
		private readonly ServerManager serverManager;
		private readonly XElement element;

		internal ApplicationPool(ServerManager serverManager, XElement element)
		{
			this.serverManager = serverManager;
			this.element = element;
		}

		public string Name => (string)element.Attribute("name");

		public string ManagedRuntimeVersion
		{
			get => (string)element.Attribute("managedRuntimeVersion");
			set => element.SetAttributeValue("managedRuntimeVersion", value);
		}

		public ManagedPipelineMode ManagedPipelineMode
		{
			get => element.Attribute("managedPipelineMode") == null
				? ManagedPipelineMode.Integrated
				: (ManagedPipelineMode)Enum.Parse(typeof(ManagedPipelineMode), (string)element.Attribute("managedPipelineMode"));
			set => element.SetAttributeValue("managedPipelineMode", value.ToString());
		}

		public ApplicationPoolRecycling Recycling => new ApplicationPoolRecycling(ServerManager.GetOrAdd(element, "recycling"));

		/// <summary>
		/// Restarts the pool's worker; only a pool the server knows (committed) can be recycled.
		/// </summary>
		public ObjectState Recycle()
		{
			// No worker is restarted here, unlike IIS, which recycles the pool's worker processes.
			// This call only rereads the saved applicationHost file, throws when the pool's name
			// is not in it, and otherwise returns Started.
			if (serverManager.FindCommitted("applicationPools", "add", Name) == null)
			{
				throw new InvalidOperationException($"The web service does not know the application pool \"{Name}\".");
			}

			return ObjectState.Started;
		}
	}

	public class ApplicationPoolRecycling
	{
		private readonly XElement element;

		internal ApplicationPoolRecycling(XElement element)
		{
			this.element = element;
		}

		public bool DisallowOverlappingRotation
		{
			get => (bool?)element.Attribute("disallowOverlappingRotation") ?? false;
			set => element.SetAttributeValue("disallowOverlappingRotation", value);
		}
	}
}
