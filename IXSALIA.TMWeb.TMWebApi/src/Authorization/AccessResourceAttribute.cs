using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace IXSALIA.TMWeb.TMWebApi.Authorization
{
	/// <summary>
	/// Marks an action parameter or a property of a binding model that names resources the caller must have access to, under
	/// the feature that <see cref="VerifyFeatureAttribute"/> verifies on the action. With a <see cref="ResourceType"/> the value is
	/// the id (or the ids) of such a resource; without one the value is a binding model (or a list of them) whose marked
	/// properties are checked.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
	public class AccessResourceAttribute : Attribute
	{
		public AccessResourceAttribute()
		{
		}

		public AccessResourceAttribute(ResourceType resourceType)
		{
			ResourceType = resourceType;
		}

		public ResourceType? ResourceType { get; }

		/// <summary>
		/// The resources the marked value names.
		/// </summary>
		public IList<KeyValuePair<ResourceType, long>> GetResources(object value)
		{
			var resources = new List<KeyValuePair<ResourceType, long>>();
			CollectResources(value, resources);
			return resources;
		}

		private void CollectResources(object value, IList<KeyValuePair<ResourceType, long>> resources)
		{
			switch (value)
			{
				case null:
					return;
				case long id when ResourceType != null:
					resources.Add(new KeyValuePair<ResourceType, long>(ResourceType.Value, id));
					return;
				case IEnumerable<long> ids when ResourceType != null:
					foreach (long id in ids)
					{
						resources.Add(new KeyValuePair<ResourceType, long>(ResourceType.Value, id));
					}

					return;
				case IEnumerable models when ResourceType == null && !(value is string):
					foreach (object model in models)
					{
						CollectResourcesOfMarkedProperties(model, resources);
					}

					return;
				default:
					if (ResourceType == null)
					{
						CollectResourcesOfMarkedProperties(value, resources);
					}

					return;
			}
		}

		private static void CollectResourcesOfMarkedProperties(object model, IList<KeyValuePair<ResourceType, long>> resources)
		{
			if (model == null)
			{
				return;
			}

			foreach (PropertyInfo property in model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length == 0 && property.GetCustomAttribute<AccessResourceAttribute>(true) is AccessResourceAttribute accessResource)
				{
					accessResource.CollectResources(property.GetValue(model), resources);
				}
			}
		}
	}
}
