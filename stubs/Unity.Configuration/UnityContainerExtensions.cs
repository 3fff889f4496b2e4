// Stands in for Microsoft.Practices.Unity.Configuration.UnityContainerExtensions (package Unity.Configuration, not served
// for Unity 5): loads a named container of the `unity` section of the running application's config file.
using System.Configuration;
using Unity;

namespace Microsoft.Practices.Unity.Configuration
{
	public static class UnityContainerExtensions
	{
		/// <summary>
		/// Registers the entries of the container named <paramref name="containerName"/> in the `unity` section into
		/// <paramref name="container"/>; a registration of a type and name already present is replaced.
		/// </summary>
		public static IUnityContainer LoadConfiguration(this IUnityContainer container, string containerName)
		{
			var section = ConfigurationManager.GetSection(UnityConfigurationSection.SectionName) as UnityConfigurationSection
				?? throw new ConfigurationErrorsException("the application configuration has no " + UnityConfigurationSection.SectionName + " section");
			section.Configure(container, containerName);
			return container;
		}
	}
}
